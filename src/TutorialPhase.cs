/*
 * One step of a tutorial. Activating it shows the shared overlay and the localized text, moves its
 * linked objects under the overlay, and ends after a timer or a press on one of its clickToCancel
 * objects. Deactivate puts the objects back under their old parents, and a press can start the
 * next phase after transitionTime. Init must run before activation, since it supplies the overlay,
 * the text field and the press handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using Assets.SimpleLocalization;

public class TutorialPhase : MonoBehaviour
{
    public float autoDeactivationTime;

    public string textKey;

    public bool clickToContinue;

    [SerializeField]
    GameObject[] linkedObjects;

    [SerializeField]
    GameObject[] clickToCancel;

    public float transitionTime = 3;

    public bool isGameplay = true;

    public bool connectedToNextPhase = true;

    GameObject overlay;
    int phaseIdx;
    TextMeshProUGUI descriptor;

    List<Transform> originalParrentsList = new List<Transform>();
    public void ActivateTutorial()
    {
        if (clickToContinue)
        {
            // The tap prompt appears only after 1.5 seconds.
            LeanTween.delayedCall(1.5f, () => {
                clickToCancel[0].SetActive(true);
            });
        }
       

        gameObject.SetActive(true);
        overlay.gameObject.SetActive(true);

        descriptor.text = LocalizationManager.Localize(textKey);

        foreach (var linkedObject in linkedObjects)
        {
            // Parents are recorded in the same order as linkedObjects, so Deactivate can restore
            // them by index.
            originalParrentsList.Add(linkedObject.transform.parent);
            linkedObject.transform.SetParent(overlay.transform);
            linkedObject.SetActive(true);
        }

        if (autoDeactivationTime > 0)
        {
            // With autoDeactivationTime at 0 or below, the phase stays up until it is pressed.
            LeanTween.delayedCall(autoDeactivationTime, () =>
            {
                Deactivate();
            });
        }
    }

    public void SetTapToContinue(GameObject tapObject)
    {
        Debug.Log("Setting " + gameObject.name + "  as clickToContinue");
        // Replaces any cancel objects set in the inspector with the shared tap object.
        clickToCancel = new GameObject[] { tapObject };
    }

    private void Awake()
    {
    }

    public void Deactivate()
    {
        if (clickToContinue)
        {
            clickToCancel[0].SetActive(false);
        }
        
        var i = 0;
        foreach (var linkedOb in linkedObjects)
        {
            Debug.Log(String.Format("{0} has original parrent at object {1}", linkedOb.name, i));

            // Relies on ActivateTutorial having recorded the parents first.
            linkedOb.transform.SetParent(originalParrentsList[i]);
            i++;
        }

        overlay.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    public void Init(GameObject overlay, TutorialPhase nextPhase, TextMeshProUGUI descriptor)
    {
        this.overlay = overlay;
        this.descriptor = descriptor;

        // Gameplay phases hide their linked objects until activation shows them.
        if (isGameplay)
        {
            foreach (var linkedOb in linkedObjects)
            {
                linkedOb.SetActive(false);
            }
        }

        foreach (var btn in clickToCancel)
        {
            var eventTrigger = btn.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = btn.AddComponent<EventTrigger>();
            }
            eventTrigger = btn.gameObject.AddComponent(typeof(EventTrigger)) as EventTrigger;
            var pointerDown = new EventTrigger.Entry();

            // Gameplay phases react on pointer down, and the others on a full click.
            pointerDown.eventID = isGameplay ? EventTriggerType.PointerDown : EventTriggerType.PointerClick;
            pointerDown.callback.AddListener(delegate (BaseEventData data)
            {
                // Presses while the phase is inactive do nothing.
                if (!gameObject.activeSelf)
                    return;
                
                Deactivate();

                // Removing the entry makes this handler fire once per Init.
                eventTrigger.triggers.Remove(pointerDown);

                // The next phase starts only if one exists and this phase is connected to it.
                if(nextPhase != null && connectedToNextPhase)
                    LeanTween.delayedCall(transitionTime, ()=> nextPhase.ActivateTutorial());
            });
            eventTrigger.triggers.Add(pointerDown);
        }
    }
}
