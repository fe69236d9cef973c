using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AbilityManager : MonoBehaviour
{
    //core skill objects
    public GameObject homeAbilityCarrier;
    public GameObject awayAbilityCarrier;
    

    //active core skills
    [SerializeField] private Button primaryAbilityBtn, secondaryAbilityBtn;

    //based on those particular skills, casting UI attaches to corresponding objecs
    [SerializeField] GameObject[] targetables;

    //purely visual, used for icon previews
    [SerializeField] Sprite[] abilitesIcons;

    [SerializeField] FootballPlayer homePlayer,awayPlayer;
    
    //all casted skills fit in following two fields
    public IAbility[] chargedHomeAbilities = new IAbility[2];
    public IAbility[] chargedAwayAbilities = new IAbility[2];

    //list of all skills that will later fit in charged ones
    public List<KeyValuePair<AbilityName,IAbility>> homeAbilities = new List<KeyValuePair<AbilityName, IAbility>>();
    public List<KeyValuePair<AbilityName,IAbility>> awayAbilities = new List<KeyValuePair<AbilityName, IAbility>>();

    //animation stuff
    public RadialBar skillCooldownPrimary;
    public RadialBar skillCooldownSecondary;


    public void SetAbilities(List<AbilityName>homeAbilities, List<AbilityName> awayAbilities){
        
        //instantiates targetable object whose references are bound to skills in the future
        Targets targets = new Targets(targetables);

        //iterate trough home and away skills where each one instantiates skill over skill carrier object
        //also those instantiated skills are placed into lists where they should've resided
        //one step below storing charged skills
        foreach (var skill in homeAbilities){
            IAbility ability = AbilityService.AddAbility(homeAbilityCarrier,skill,PlayerSide.HOME,targets);
            this.homeAbilities.Add(new KeyValuePair<AbilityName, IAbility>(skill,ability));
        }
        foreach (var skill in awayAbilities){
            IAbility ability = AbilityService.AddAbility(awayAbilityCarrier,skill,PlayerSide.AWAY,targets);
            this.awayAbilities.Add(new KeyValuePair<AbilityName, IAbility>(skill,ability));
        }

        //call it here 
        RechargeAbilities();
    }

    //used to get preview for casting
    public Sprite GetAbilitySprite(AbilityName abilityName){
        return abilitesIcons[(int)abilityName];
    }


    //randomly sets skills to both home and away player, not used
    public void SetRandomAbilities()
    {
        SetRandomAbilities(4, 4);
        AssignPlayersAbilities(PlayerSide.HOME);
    }
    public void SetRandomAbilities(int homeAbilitiesCount, int awayAbilitiesCount)
    {
        Targets targets = new Targets(targetables);
        List<AbilityName> allAbilities = new List<AbilityName>();
        for (int i = 0; i < 9; i++) allAbilities.Add((AbilityName)i);


        for (int i = 0; i < homeAbilitiesCount; i++)
        {
            AbilityName abilityName = allAbilities[UnityEngine.Random.Range(0, allAbilities.Count)];
            IAbility ability = AbilityService.AddAbility(homeAbilityCarrier, abilityName, PlayerSide.HOME, targets);
            homeAbilities.Add(new KeyValuePair<AbilityName, IAbility>(abilityName,ability));
        }
        for (int i = 0; i < awayAbilitiesCount; i++)
        {
            AbilityName abilityName = allAbilities[UnityEngine.Random.Range(0, allAbilities.Count)];
            IAbility ability = AbilityService.AddAbility(awayAbilityCarrier, abilityName, PlayerSide.AWAY, targets);
            awayAbilities.Add(new KeyValuePair<AbilityName, IAbility>(abilityName,ability));
        }

        RechargeAbilities();
    }

    
    public void UseAbility(AbilityIndex abilityIndex, PlayerSide side)
    {
        IAbility[] chargedAbilities = side == PlayerSide.HOME ? chargedHomeAbilities : chargedAwayAbilities;
        (side == PlayerSide.HOME ? homePlayer : awayPlayer).UseAbility();
        if (side == humanSide)
        {
            int[] selectedAbilities = PlayerData.GetData().selectedAbilities;
            AbilityName abilityName = (AbilityName)(selectedAbilities[0] == (int)AbilityName.BLANK ? selectedAbilities[1] : selectedAbilities[(int)abilityIndex]);
            PlayerData.GetData().AddMissionProgress(MissionType.USE_SKILLS,1);
            ConsumeAbility(abilityName);
        }
        chargedAbilities[(int)abilityIndex].Use();
    }
    
    
    //notices player preference with casting 
    private void ConsumeAbility(AbilityName abilityName){
        Debug.Log("I used "+abilityName);
        if (abilityName == AbilityName.BLANK) return;
        PlayerData playerData = PlayerData.GetData();
        playerData.abilitiesInventory[(int)abilityName]--;
        playerData.SaveAbilitiesInventory(true);
    }


    PlayerSide humanSide;
    //pretty clear
    public void AssignPlayersAbilities(PlayerSide playerSide){
        IAbility[] chargedAbilities = playerSide == PlayerSide.HOME ? chargedHomeAbilities : chargedAwayAbilities;
        humanSide = playerSide;
        AssignSkillToButton(AbilityIndex.PRIMARY,chargedAbilities,playerSide);
        AssignSkillToButton(AbilityIndex.SECONDARY,chargedAbilities,playerSide);
    }

    //self explatory
    private void AssignSkillToButton(AbilityIndex abilityIndex, IAbility[] contextChargedAblities,PlayerSide playerSide){
        Button button = abilityIndex == AbilityIndex.PRIMARY ? primaryAbilityBtn : secondaryAbilityBtn;
        //if there is no ability
        if(contextChargedAblities[(int)abilityIndex] == null){
                button.gameObject.SetActive(false);
            return;
        }

        //add event to button when permited to cast
        button.onClick.AddListener(()=>{
                UseAbility(abilityIndex,humanSide);

                //disable abilities for a bit
                button.interactable = false;
                LockAbilities();

                LeanTween.delayedCall(5f,()=>{
                    UnlockAbilities();
                });
                button.transform.LeanScale(new Vector2(0,0),0.6f).setEaseInBack().setOnComplete(()=>{
                    contextChargedAblities[(int)abilityIndex] = null;
                    Recharge(playerSide);
                });
        });
    }

    private void Recharge(PlayerSide side){
        //self explanatory
        List<KeyValuePair<AbilityName,IAbility>> contextAbilites = side == PlayerSide.HOME ? homeAbilities : awayAbilities;
        
        IAbility[] chargedContextAbilites = side == PlayerSide.HOME ? chargedHomeAbilities : chargedAwayAbilities;
        for (int i = 0; i < chargedContextAbilites.Length; i++){
            if(contextAbilites.Count == 0) return;

            if(chargedContextAbilites[i] == null){
                //playeer specific
                if (side == humanSide)
                {
                    //load image of the abilitiy
                    Button button = i == 0 ? primaryAbilityBtn : secondaryAbilityBtn;
                    //unscalee the button if have to 
                    if(button.transform.localScale == Vector3.zero){
                        button.transform.localScale = Vector3.one;
                        button.gameObject.SetActive(true);
                    }
                    button.GetComponent<Image>().sprite = abilitesIcons[(int)contextAbilites[0].Key];
                    button.gameObject.SetActive(true);
                }
                //this, basiclly inserts ability inside charged spot if it is empty and takes fist member of non charged ones, 
                chargedContextAbilites[i] = contextAbilites[0].Value;
                contextAbilites.RemoveAt(0);
            }
        }
    }

    //wrapper to call on setup
    private void RechargeAbilities(){
        Recharge(PlayerSide.HOME);
        Recharge(PlayerSide.AWAY);
    }

    //self explanatory
    private void UnlockAbilities(){
        primaryAbilityBtn.interactable = true;
        secondaryAbilityBtn.interactable = true;
    }

    private void LockAbilities(){
        IAbility[] playerChargedAbilites = humanSide == PlayerSide.HOME ? chargedHomeAbilities : chargedAwayAbilities;
        if(playerChargedAbilites[0] != null) skillCooldownPrimary.Activate();
        if(playerChargedAbilites[1] != null) skillCooldownSecondary.Activate();
        primaryAbilityBtn.interactable = false;
        secondaryAbilityBtn.interactable = false;
    }



    //hotkays for skills, currently dissabled
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.O)){
        }
        if(Input.GetKeyDown(KeyCode.P)){
        }
    }

    public enum AbilityIndex { PRIMARY, SECONDARY}
}
