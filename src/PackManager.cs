/*
 * Runs the pack-opening screen. PreparePack resets the display and calls LoadPack, which draws
 * gear and skill cards into a Pack and stores it only when something was drawn. OpenPack then
 * animates the opening, credits the drawn copies to the player's owned items or ability inventory,
 * saves them and deals the cards out with copy stacks. preparedPack, loadedPack and stackedCards
 * carry state between these calls, so PreparePack must run before OpenPack for each pack. Cards
 * are tied to their sprites by matching their ToString text against sprite names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PackManager : MonoBehaviour
{
    [SerializeField]
    int itemsPerPack;
    [SerializeField]
    private Sprite[] packImagesTop;
    [SerializeField]
    private Sprite[] packImagesBottom;
    [SerializeField]
    private SkinChanger skeleton;
    /// <summary>
    /// The default slot background is taken from the first opened-item image in Start. It is put
    /// back on every slot before a reveal, because skill cards overwrite the slot's own sprite.
    /// </summary>
    private Sprite originalBackground;

    public ItemsManager itemsManager;
    Pack loadedPack;

    [SerializeField]
    private Image[] openedItems;
    [SerializeField]
    private Image packImage;
    [SerializeField]
    private Image packTop;
    [SerializeField]
    private Image packBottom;
    [SerializeField]
    private Button packButton;
    [SerializeField]
    private Button claimPrizes;
    [SerializeField]
    private Button backgroundListener;

    [SerializeField]
    private GameObject tapText;

    public Sprite[] gearSprites;
    public Sprite[] skillCardsSprites;

    public GameObject shine;
    /// <summary>
    /// Extra copy images spawned while revealing. They belong to this manager and are destroyed at
    /// the next PreparePack.
    /// </summary>
    List<GameObject> stackedCards = new List<GameObject>();
    Vector2 ogPackPosition;
    Vector2 packTopOgPosition;

    /// <summary>
    /// Pack type of the last PreparePack call. OpenPack uses it to decide whether to match gear
    /// sprites, skill sprites or both.
    /// </summary>
    PackType preparedPack;
    PlayerData playerData;

    public ScreenManger screenManger;

    void Start()
    {
        ogPackPosition = packButton.transform.position;
        packTopOgPosition = packTop.transform.position;
        playerData = PlayerData.GetData();
        claimPrizes.onClick.AddListener(() =>
        {
            SoundBoard.PlaySoundEffect(SoundEffect.UI_BUTTON_1);
        });

        originalBackground = openedItems[0].sprite;
    }
    void OnEnable()
    {
    }

    public void PreparePack(PackType packType)
    {
        Debug.Log("PreparePack1");
        // Cleared first so that, if LoadPack draws nothing and returns early, OpenPack sees null
        // and goes back instead of opening the previous pack.
        loadedPack = null;
        foreach (GameObject stackedCard in stackedCards)
        {
            Destroy(stackedCard);
        }
        stackedCards.Clear();
        foreach (Image item in openedItems)
        {
            item.gameObject.SetActive(false);
        }
        tapText.SetActive(true);
        packTop.gameObject.SetActive(true);
        packButton.gameObject.SetActive(true);
        // Both sprite arrays are indexed by the pack type's numeric value, so they need an entry
        // for every type that can be prepared.
        packTop.sprite = packImagesTop[(int)packType];
        packTop.color = Color.white;
        packBottom.sprite = packImagesBottom[(int)packType];
        claimPrizes.gameObject.SetActive(false);
        packTop.transform.rotation = Quaternion.identity;
        packButton.transform.position = ogPackPosition;
        packButton.interactable = true;
        backgroundListener.interactable = true;

        // Cancels the earlier shine tweens before restarting them, so the looping rotation from a
        // previous pack doesn't stack with the new one. The shine then grows from zero to full
        // size over 2 s and turns 720 degrees every 15 s on a loop.
        LeanTween.cancel(shine);
        Image shineImage = shine.GetComponent<Image>();
        Color color = shineImage.color;
        color.a = 0.5f;
        shineImage.color = color;
        shine.transform.localScale = Vector2.zero;
        LeanTween.scale(shine, Vector2.one, 2f).setEaseOutBounce().setOnComplete(() =>
        {
        });
        LeanTween.rotateZ(shine, 720f, 15f).setLoopClamp();

        Debug.Log("Preparing pack: " + packType);
        this.preparedPack = packType;
        LoadPack(packType);
    }

    private void Update()
    {
        // Pressing F prepares a RANDOM_GEAR pack at any time.
        if (Input.GetKeyDown(KeyCode.F))
        {
            PreparePack(PackType.RANDOM_GEAR);
        }
    }



    public void OpenPack()
    {
        // Nothing was loaded, for example because every category is maxed, so the screen is left
        // instead of showing an empty pack.
        if (loadedPack == null)
        {
            screenManger.PreviousScreen();
            return;
        }

        List<IPackable> content = loadedPack.GetContent();

        tapText.SetActive(false);
        SoundBoard.PlaySoundEffect(SoundEffect.GEAR_2);

        Image shineImage = shine.GetComponent<Image>();
        LeanTween.value(shine, value =>
        {
            Color color = shineImage.color;
            color.a = value;
            shineImage.color = color;
        }, shineImage.color.a, 0, 1f).setEaseInCubic();

        // Both buttons are disabled so a second tap can't restart the opening while the tweens
        // run; PreparePack enables them again.
        packButton.interactable = false;
        backgroundListener.interactable = false;
        Vector3 packTopPosition = packTop.transform.localPosition;
        GameObject packTopObject = packTop.gameObject;
        // The lid tilts and flips half a turn over 1 s. After a 1 s delay it spins a random 720 to
        // 1439 degrees while flying to (-500, 1500). Once there it is put back, hidden, and the
        // claim button replaces the pack.
        LeanTween.rotateZ(packTopObject, 5f, 0.25f);
        LeanTween.rotateY(packTopObject, 180f, 1f).setEaseOutQuad();
        LeanTween.rotateY(packTopObject, UnityEngine.Random.Range(720, 1440), 1f).setDelay(1f);
        LeanTween.moveLocal(packTopObject, new Vector2(-500, 1500), 1f).setEaseInQuad().setOnComplete(() =>
        {
            packTop.transform.localPosition = packTopPosition;
            packTop.gameObject.SetActive(false);
            claimPrizes.gameObject.SetActive(true);
            packButton.gameObject.SetActive(false);
        }).setDelay(1);
        LeanTween.value(packTop.gameObject, value =>{
            UnityEngine.Color spriteColor = packTop.color;
            spriteColor.a = value;
            packTop.color = spriteColor;
        }, 1f, 0f, 0.75f).setEaseInSine();
        // Items are laid out and credited only after the pack body has slid down.
        LeanTween.moveLocalY(packButton.gameObject, -555f, 1f).setEaseInOutCubic().setOnComplete(() =>
        {
            int loadedItemIdx = 0;
            int loadedItemCount = loadedPack.GetContent().Count;
            Debug.Log(string.Format("Pack contains {0} number of items", loadedItemCount));
            foreach (IPackable loadedItem in loadedPack.GetContent())
            {
                Image item = openedItems[loadedItemIdx];
                item.sprite = originalBackground;
                item.gameObject.SetActive(true);
                TextMeshProUGUI ammountText = item.GetComponentInChildren<TextMeshProUGUI>();

                ammountText.gameObject.SetActive(false);
                // Screen.width and the count are ints, so the spacing is integer-divided. With
                // width 1080 and 3 items, 1080/4 = 270, giving x of -270, 0 and 270 around the
                // centre.
                float itemX = Screen.width / (loadedItemCount + 1) * (loadedItemIdx + 1) - Screen.width / 2;
                // In a four-item pack the outer two slots sit lower. With height 1920 they get 640
                // - 960 = -320, against 768 - 960 = -192 for the middle two.
                float itemY = (loadedItemIdx == 0 || loadedItemIdx == 3) && loadedItemCount == 4 ? Screen.height / 3 : Screen.height / 2.5f;
                itemY -= Screen.height / 2;
                Vector2 targetPosition = new Vector2(itemX, itemY);
                // Every slot starts at the pack's world position before tweening out to its local
                // target.
                item.transform.position = packButton.transform.position;
                // Copied per item because loadedItemIdx keeps changing and the tween callbacks run
                // later; without the copy they would all read the final index.
                int itemIdx = loadedItemIdx;

                int curr_ammount = 0;
                bool isItem = false;
                Sprite itemSprite = null;
                if (HasGear(preparedPack))
                {
                    foreach (Sprite gearSprite in gearSprites)
                    {
                        string name = gearSprite.name;
                        // Char Replace lowers every 'A' in the sprite name, not just the first,
                        // before the suffix match against the item's text.
                        if (name[0] == 'A')
                        {
                            name = name.Replace('A', 'a');
                        }
                        if (loadedItem.ToString().EndsWith(name))
                        {
                            itemSprite = gearSprite;
                            isItem = true;
                            item.transform.GetChild(0).gameObject.SetActive(true);
                            item.transform.GetChild(0).GetComponent<Image>().sprite = itemSprite;
                            // The current amount is read before this pack's copies are added, so
                            // the counter animates up from the old value.
                            curr_ammount = playerData.ownedItems[((Item)loadedItem).GetItemIdx()];
                            ammountText.text = curr_ammount + " / " + ((Item)loadedItem).maxCards;
                            playerData.ownedItems[((Item)loadedItem).GetItemIdx()] += loadedPack.itemCount[itemIdx];
                        }
                    }
                }
                if (HasSkillCard(preparedPack))
                {
                    // idx is the sprite's position in skillCardsSprites, so abilitiesInventory
                    // must follow the same order as that array.
                    int idx = 0;
                    foreach (Sprite skillSprite in skillCardsSprites)
                    {
                        if (loadedItem.ToString() == skillSprite.name)
                        {
                            itemSprite = skillSprite;
                            // Skill cards hide the gear icon child and replace the slot image
                            // itself.
                            item.transform.GetChild(0).gameObject.SetActive(false);
                            item.GetComponent<Image>().sprite = itemSprite;
                            curr_ammount = playerData.abilitiesInventory[idx];
                            ammountText.text = curr_ammount.ToString();
                            playerData.abilitiesInventory[idx] += loadedPack.itemCount[loadedItemIdx];
                        }
                        idx++;
                    }
                }

                // Slots start 0.25 s apart. Each rises one unit, flies to its target, then shows
                // its copies.
                LeanTween.moveY(item.gameObject, item.transform.position.y + 1f, 0.3f).setOnComplete(() =>
                {
                    SoundBoard.PlaySoundEffect(SoundEffect.CARD_FLYING);
                    LeanTween.moveLocal(item.gameObject, targetPosition, 0.5f).setEaseOutQuad().setOnComplete(() =>
                    {
                        // The first copy is the slot itself. Each further copy spawns a duplicate
                        // until the amount reaches max, which is maxCards for gear and 999 for
                        // skills. For example, owning 3 of max 5 with 4 copies drawn: 3 becomes 4,
                        // one duplicate brings it to 5, the loop stops and 5 / 5 is shown.
                        curr_ammount += 1;
                        SoundBoard.PlaySoundEffect(SoundEffect.CARDS_COUNT);
                        int max = isItem ? ((Item)loadedItem).maxCards : 999;
                        for (int i = 0; i < loadedPack.itemCount[itemIdx] - 1; i++)
                        {
                            if (curr_ammount >= max)
                            {
                                break;
                            }
                            curr_ammount += 1;
                            Vector3 newPos = new Vector3(item.transform.position.x, item.transform.position.y + ((i + 1) * 0.2f), item.transform.position.z);
                            // The duplicate is moved to the front of its parent's children so it
                            // draws behind the slot. It rises 0.2 units more per copy, with each
                            // copy 0.15 s later than the one before.
                            Image newItem = Instantiate(item, item.transform.position, Quaternion.identity, item.transform.parent);
                            newItem.transform.SetAsFirstSibling();
                            LeanTween.moveY(newItem.gameObject, newPos.y, 0.2f).setEaseOutCubic().setOnComplete(() =>
                            {
                                if (isItem)
                                {
                                    ammountText.text = curr_ammount + " / " + max;
                                }
                                else
                                {
                                    ammountText.text = curr_ammount.ToString();
                                }

                            }).setDelay(i * 0.15f);
                            stackedCards.Add(newItem.gameObject);
                        }
                        // For gear the text never goes above max. This covers a starting amount
                        // already at max, since the first copy is counted before any cap check.
                        if (isItem)
                        {
                            if (curr_ammount <= max)
                            {
                                ammountText.text = curr_ammount + " / " + ((Item)loadedItem).maxCards;
                            }
                            else
                            {
                                ammountText.text = max + " / " + ((Item)loadedItem).maxCards;
                            }
                        }
                        else
                        {
                            ammountText.text = curr_ammount.ToString();
                        }
                        ammountText.gameObject.SetActive(true);
                    });
                }).setDelay(loadedItemIdx * 0.25f);
                // No sprite matched the item's text, so the gear icon child falls back to the
                // first gear sprite.
                if (itemSprite == null)
                {
                    Debug.LogError("Sprite for openned item (" + loadedItem.ToString() + ") not found, setting to placeholder");
                    itemSprite = gearSprites[0];
                    item.transform.GetChild(0).GetComponent<Image>().sprite = itemSprite;
                }
                // Both inventories are saved after every item rather than once at the end.
                playerData.SaveAbilitiesInventory(false);
                playerData.SaveOwnedItems();
                loadedItemIdx += 1;
            }
        });

    }

    /// <summary>
    /// True for every pack type except the two skill types and NONE, so RANDOM_ALL and all gear and
    /// category packs look for gear sprites.
    /// </summary>
    bool HasGear(PackType packType)
    {
        List<PackType> containingGearCards = new List<PackType>();
        containingGearCards.Add(PackType.RANDOM_SKILL);
        containingGearCards.Add(PackType.SINGLE_SKILL);
        containingGearCards.Add(PackType.NONE);
        return !containingGearCards.Contains(packType);
    }

    /// <summary>
    /// True only for RANDOM_SKILL, SINGLE_SKILL and RANDOM_ALL; RANDOM_ALL is the one type for
    /// which both checks pass.
    /// </summary>
    bool HasSkillCard(PackType packType)
    {
        List<PackType> containingSkillCards = new List<PackType>();
        containingSkillCards.Add(PackType.RANDOM_SKILL);
        containingSkillCards.Add(PackType.SINGLE_SKILL);
        containingSkillCards.Add(PackType.RANDOM_ALL);
        return containingSkillCards.Contains(packType);
    }

    public void LoadPack(PackType packType)
    {
        // Single packs have one slot and 5 copies. Other packs have 2 to 4 slots, because the int
        // upper bound 5 is excluded, and share 8 copies among them.
        int cardsCount = packType.Equals(PackType.SINGLE_GEAR) || packType.Equals(PackType.SINGLE_SKILL) ? 1 : UnityEngine.Random.Range(2, 5);
        int items = packType.Equals(PackType.SINGLE_GEAR) || packType.Equals(PackType.SINGLE_SKILL) ? 5 : 8;
        // Types from HATS onward map to a gear category by their offset from HATS, and the slot
        // count is clamped to the tiers still available there. With none available, cardsCount
        // becomes 0, nothing is drawn and the empty check below returns.
        if (packType >= PackType.HATS)
        {
            Customizable category = (Customizable)(packType - PackType.HATS);
            int availableItems = PlayerData.GetData().GetAvailableTiers(category);
            if (availableItems < cardsCount)
            {
                Debug.Log(string.Format("Less availableItems({0}) than generated packSize({1})",availableItems,cardsCount));
                cardsCount = availableItems;
            }
            else if (availableItems == 0)
            {
                Debug.Log(availableItems == 0);
                return;
            }
        }

        Pack pack = new Pack(cardsCount, items, packType);
        Debug.Log(packType + " " + pack.cardsCount);
        // attempts counts every pass, retries included, so at most 101 passes run and a pack whose
        // draws keep failing ends up short or empty.
        int attempts = 0;
        for (int i = 0; i < pack.cardsCount; i++)
        {
            if (attempts > 100) break;
            attempts += 1;
            IPackable item = null;
            bool isItem = true;
            if (packType == PackType.RANDOM_ALL)
            {
                item = GetRandomPackable();
                isItem = item is Item;
                if (item == null)
                {
                    // A null draw means the chosen category had nothing left, so i is stepped back
                    // and the slot is drawn again.
                    i--;
                    continue;
                }
            }
            else if (packType == PackType.RANDOM_SKILL || packType == PackType.SINGLE_SKILL)
            {
                isItem = false;
                item = GetRandomSkill();
            }
            else if (packType == PackType.RANDOM_GEAR || packType == PackType.SINGLE_GEAR)
            {
                Customizable nextCategory = (Customizable)UnityEngine.Random.Range(0, 5);
                item = GetRandomGearInCategory(nextCategory);
                Debug.Log(nextCategory + " <<<<<<<<<");
                if (item == null)
                {
                    i--;
                    continue;
                }
                
            }
            else
            {
                Customizable pickedCategory = (Customizable)(packType - PackType.HATS);
                item = GetRandomGearInCategory(pickedCategory);
                if (item == null)
                {
                    i--;
                    continue;
                }
            }

            // Items are compared by their text, so a repeat of something already packed is
            // rejected and its slot retried.
            bool isValid = true;
            foreach (var it in pack.GetContent())
            {
                if (it.ToString() == item.ToString())
                {
                    isValid = false;
                    i--;
                }
            }
            Debug.Log("Add to pack " + isValid.ToString());

            if (isValid)
            {
                if (!isItem)
                {
                    pack.AddToPack(item);
                }
                else
                {
                    // A gear item whose category has no available tiers is dropped without a
                    // retry, so the pack can end with fewer items than slots.
                    if (playerData.GetAvailableTiers(((Item)item).category) > 0)
                    {
                        pack.AddToPack(item);
                    }
                }
            }


        }
        // loadedPack is set only when something was packed. FinishPacking spreads the copies over
        // all cardsCount slots.
        if (pack.GetContent().Count == 0)
        {
            Debug.Log("Siu");
            return;
        }
        else
        {
            pack.FinishPacking();
            loadedPack = pack;
        }
    }


    IPackable GetRandomPackable()
    {
        // Random.value lies in [0, 1], so gear and skills are drawn about equally often.
        float randomProbability = UnityEngine.Random.value;
        if (randomProbability > 0.5f)
        {
            return GetRandomGearInCategory((Customizable)UnityEngine.Random.Range(0, 5));
        }
        else
        {
            return new SkillCard(GetRandomSkillName());
        }
    }

    IPackable GetRandomSkill()
    {
        return new SkillCard(GetRandomSkillName());
    }

    IPackable GetRandomGearInCategory(Customizable category)
    {
        int idx = 0;
        // Owned and max counts are flat arrays with 14 entries per category, except FACE with 10.
        // Categories after FACE therefore start 4 earlier: if FACE is below 4, category 4 begins
        // at 14*4 - 4 = 52.
        int categoryCount = category == Customizable.FACE ? 10 : 14;
        if (category <= Customizable.FACE)
        {
            idx += 14 * (int)category;
        }
        else
        {
            idx += 14 * (int)category - 4;
        }

        // Collects the positions within the category whose owned count is below its maximum. It
        // stops once packableItemsCount are found, so only the lowest unfinished positions can
        // drop.
        List<int> availableItems = new List<int>();
        Debug.Log(string.Format("Start idx for {0} is: ",category)+ idx);
        for (int i = idx; i < idx + categoryCount; i++)
        {
            playerData = PlayerData.GetData();
            if(playerData.ownedItems[i] < playerData.maxItems[i])
            {
                availableItems.Add(i - idx);
            }
            if(availableItems.Count >= itemsManager.packableItemsCount)
            {
                break;
            }
        }
        ItemsManager manager = ItemsManager.GetManager();
        Debug.Log(1 + "av: " + availableItems.Count);
        if (availableItems.Count == 0) 
        {
            Debug.Log("Nothign available");
            return null;
        }
        // The roll's upper bound is the drop-rate entry at position count-1, truncated to int. The
        // tier TierManager returns for the roll then indexes availableItems.
        int ratesSum = (int)manager.GetDropRates()[availableItems.Count - 1];
        int randomNum = UnityEngine.Random.Range(0, ratesSum);
        int tierIdx = TierManager.GetTier(manager.GetDropRates(), randomNum);
        return manager.GetItem(category, availableItems[tierIdx]);
    }

    /// <summary>
    /// Names starting with "Asset" have every 'A' lowered, much like the rewrite OpenPack applies
    /// to gear sprite names before matching.
    /// </summary>
    string GetGearName(int itemIdx)
    {
        string name = skeleton.GetItem(itemIdx).Name;
        if (name.StartsWith("Asset"))
        {
            name = name.Replace('A', 'a');
        }
        return name;
    }

    string GetRandomGearName()
    {
        // Only the last '/'-separated part of the item's name is kept.
        string[] pathParts = skeleton.GetRandomItem((Customizable)UnityEngine.Random.Range(0, 5)).Name.Split('/');
        string name = pathParts[pathParts.Length - 1];
        if (name.StartsWith("Asset"))
        {
            name = name.Replace('A', 'a');
        }
        return name;
    }


    string GetRandomSkillName()
    {
        // Skill cards are named after a sprite from skillCardsSprites, which lets OpenPack find
        // their sprite by exact name.
        return skillCardsSprites[UnityEngine.Random.Range(0, skillCardsSprites.Length)].name;
    }

    string GetGearName(Customizable gearCategory)
    {
        string name = skeleton.GetRandomItem(gearCategory).Name;
        if (name.StartsWith("Asset"))
        {
            name = name.Replace('A', 'a');
        }
        return name;
    }
}
