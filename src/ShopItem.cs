/*
 * Drives one shop slot through three states: buyable, counting down a limited-time offer, and
 * cooling down after a claim or an expiry. OnEnable restores the state from ShopData by comparing
 * stored times with the current time. MakeUnavailable and AddExpirationTime each attach a Timer
 * and chain into one another through its expiry callbacks, updating the matching ShopData record.
 * Random slots reroll their pack type on refresh, avoiding types already shown in the same row of
 * four, and keep the choice per itemIdx in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class ShopItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private TextMeshProUGUI cooldownText;

    private Timer expirationTimer;
    public PackType packType;

    [SerializeField] private TextMeshProUGUI expirationTimeText;
    public Button buyButton;
    public ShopScreen shopScreen;
    public Image contentImage;
    /// <summary>
    /// Reads the sprite from contentImage; the setter discards any assigned value.
    /// </summary>
    public Sprite shownSprite { get {
            return contentImage.sprite;
        }
        set { } }

    public GameObject timer;
    public GameObject cooldownContent;
    public GameObject coinIcon;
    public GameObject freeText;
    public bool isRandom;
    public int price;
    

    public int itemIdx { get; set; }
    public int refreshTime;
    public int limitedTime;

    private void OnEnable() {
        ShopData shopData = PlayerData.GetData().shopData;
        if (isRandom) {
            // Restore the pack type last rolled for this slot, falling back to the serialized one.
            this.packType = (PackType)PlayerPrefs.GetInt("shopItem_" + this.itemIdx, (int)this.packType);
        }

        if (shopData.IsPackRefreshing(itemIdx)) {
            Debug.Log("Pack is refreshing");
            int remainTime = shopData.GetRefreshingTime(itemIdx);
            // If the cooldown is still running it resumes with the stored remaining seconds;
            // otherwise the claim is dropped and the slot opens again.
            if (remainTime > 0) {
                MakeUnavailable(remainTime);
            } else {
                Debug.Log(remainTime + " <<<< remaining time is less than 0");
                shopData.RemoveClaimedPack(this.itemIdx);
                SetDefaultState();
                // Limited slots start a new limited window; random slots without a limit reroll
                // instead.
                if(limitedTime > 0) {
                    CheckPackLimitations();
                } else if(this.isRandom) {
                    GenerateNewPack();
                }
            }
        } else {
            CheckPackLimitations();
        }
        if (isRandom) {
            SetAppropiateSprite();
        }
    }

    public bool IsPackRefreshing() {
        return PlayerData.GetData().shopData.IsPackRefreshing(this.itemIdx);
    }

    private void CheckPackLimitations() {
        ShopData shopData = PlayerData.GetData().shopData;
        if(limitedTime > 0) {
            int timeDiff = PlayerData.GetData().shopData.GetLimitedPackTime(this.itemIdx);
            Debug.Log("Diff is: " + timeDiff);
            // The limited window is over or was never started, so check whether the cooldown that
            // follows it has also passed.
            if (timeDiff <= 0) {
                Debug.Log("Generationg new pack");
                // Example: with refreshTime 300 and a window that ended 100 s ago, timeDiff is
                // -100, leaving 200 s of cooldown. The -999 marker is tested on its own because a
                // refreshTime above 999 would otherwise make the sum positive.
                if(this.refreshTime + timeDiff <= 0 || timeDiff == -999) {
                    if (cooldownContent.activeSelf) {
                        SetDefaultState();
                    }
                    if (isRandom) {
                        GenerateNewPack();
                    }
                    // Start a fresh limited window, saved in ShopData and shown by the expiration
                    // timer.
                    shopData.AddLimitedPack(this);                 
                    AddExpirationTime(DateTime.Now.AddSeconds(this.limitedTime));
                } else {
                    Debug.Log("Making it unavaukabke");
                    MakeUnavailable(this.refreshTime + timeDiff);
                }
            } else {
                Debug.Log("Limited pack is already in ticking");
                AddExpirationTime(DateTime.Now.AddSeconds(PlayerData.GetData().shopData.GetLimitedPackTime(this.itemIdx)));
            }
        } else {
            // Slots without a limit only need their buy button matched to the current coin count.
            if (this.price > PlayerData.GetData().coins) {
                this.buyButton.interactable = false;
            }else {
                this.buyButton.interactable = true;
            }
        }
    }

    private void SetAppropiateSprite() {
        this.contentImage.sprite = this.shopScreen.GetPackImage(this.packType);
    }

    private void GenerateNewPack() {
        List<PackType> generateList = new List<PackType>();
        // The candidate pool is every PackType value from HATS up to 9.
        for(int i = (int)PackType.HATS; i < 10; i++) {
            generateList.Add((PackType)i);
        }
        // Rows hold four slots: itemIdx 6 gives row 4, which covers slots 4 to 7.
        int row = this.itemIdx - (this.itemIdx % 4);
        for (int i = row; i < row + 4; i++) {
            ShopItem item = this.shopScreen.shopItems[i];
            if (item.packType >= PackType.HATS) {
                item.IsPackRefreshing();
            }
            // This drops every type already in the row, including this slot's own current type.
            generateList.Remove(item.packType);
        }
        // If the row used up the whole pool, keep the current type rather than pick from an empty
        // list.
        if (generateList.Count == 0) {
            generateList.Add(packType);
        }
        packType = generateList[UnityEngine.Random.Range(0, generateList.Count)];
        PlayerPrefs.SetInt("shopItem_" + this.itemIdx, (int)packType);
    }

    public ShopItem Init(Sprite sprite, int price, int idx) {
        // NONE hides the slot entirely; a price of 0 or less shows the free label instead of the
        // coin and price.
        if (this.packType == PackType.NONE) {
            this.gameObject.SetActive(false);
        } else {
            this.contentImage.sprite = sprite;
        }
        if (this.price > 0) {
            this.priceText.text = this.price.ToString();
        }else {
            coinIcon.SetActive(false);
            priceText.gameObject.SetActive(false);
            this.freeText.SetActive(true);
        }
        this.itemIdx = idx;
        return this;
    }

    public void AddExpirationTime(DateTime expirationDate) {
        timer.SetActive(true);
        // Reuse the Timer component if one is already attached.
        if (expirationTimer == null) {
            expirationTimer = this.gameObject.AddComponent<Timer>();
        }      
        expirationTimer.Init(expirationDate);
        expirationTimer.StartTimer();
        SetExpirationText();
        expirationTimer.OnTimeChanged = delegate {
            SetExpirationText();
        };
        // When the limited window runs out, its record is dropped and the slot goes on cooldown
        // for refreshTime seconds.
        expirationTimer.OnTimeExpired = delegate {
            PlayerData.GetData().shopData.RemoveLimitedPack(this.itemIdx);
            expirationTimer.StopTimer();
            MakeUnavailable(this.refreshTime);
        };
    }

    public void ClearShopSlot() {
        this.contentImage.gameObject.SetActive(false);
        this.timer.SetActive(false);
        // Applies a fixed 15-second cooldown with the content and the offer timer hidden.
        this.MakeUnavailable(15);
    }

    public void MakeUnavailable(int time) {
        if (expirationTimer != null) {
            // Replace whatever Timer is attached with a fresh one for the cooldown.
            Destroy(expirationTimer);
        }
        expirationTimer = this.gameObject.AddComponent<Timer>();
        if (timer.activeSelf) {
            timer.SetActive(false);
        }
        contentImage.gameObject.SetActive(false);
        cooldownContent.SetActive(true);
        this.buyButton.interactable = false;
        expirationTimer.Init(time);
        expirationTimer.StartTimer();

        SetRefreshText();
        expirationTimer.OnTimeChanged = delegate {
            SetRefreshText();
        };
        // Records the claim; AddClaimedPack ignores an id it already holds, so re-enabling during
        // a cooldown keeps the first refresh time.
        PlayerData.GetData().shopData.AddClaimedPack(this);
        expirationTimer.OnTimeExpired = delegate {
            SetDefaultState();
            shopScreen.shopData.RemoveClaimedPack(this.itemIdx);
            // After the cooldown, limited slots chain straight into a new limited window.
            if (limitedTime > 0) {
                expirationTimer.StopTimer();
                Destroy(expirationTimer);
                expirationTimer = null;

                PlayerData.GetData().GetShopData().AddLimitedPack(this);
                AddExpirationTime(DateTime.Now.AddSeconds(this.limitedTime));
                Debug.Log("Adding expiration timers");
            } else {
                expirationTimer.StopTimer();
            }
            if (isRandom) {
                GenerateNewPack();
                SetAppropiateSprite();
            } 
        };

    }

    private void SetDefaultState() {
        this.contentImage.gameObject.SetActive(true);
        // The buy button is enabled only when the coins cover the price.
        if (PlayerData.GetData().coins >= this.price) {
            this.buyButton.interactable = true;
        } else {
            this.buyButton.interactable = false;
        }
        this.cooldownContent.SetActive(false);
    }

    private void SetExpirationText() {
        var ts = this.expirationTimer.GetRemainingTimeSpan();
        string hours = ts.Hours.ToString("00");
        string minutes = ts.Minutes.ToString("00");
        // Seconds come from the whole remaining time modulo 60, while hours and minutes come from
        // the TimeSpan.
        string seconds = (this.expirationTimer.GetRemainingTime() % 60).ToString("00");
        // Hours are shown only while at least one remains, giving hh:mm:ss, and mm:ss otherwise.
        if(ts.Hours > 0) {
            expirationTimeText.text = hours + ":" + minutes + ":" + seconds;
        } else {
            expirationTimeText.text = minutes + ":" + seconds;
        }
    }

    private void SetRefreshText() {
        var ts = this.expirationTimer.GetRemainingTimeSpan();
        string minutes = ts.Minutes.ToString("00");
        string seconds = (this.expirationTimer.GetRemainingTime() % 60).ToString("00");
        string hours = ts.Hours.ToString("00");
        if (ts.Hours > 0) {
            cooldownText.text = hours + ":" + minutes + ":" + seconds;
        } else {
            cooldownText.text = minutes + ":" + seconds;
        }
        
    }
    
    public void SelectPack() {
        // Coins are checked again at click time; a slot the player cannot afford is disabled
        // instead of opened.
        if (price > PlayerData.GetData().coins) {
            buyButton.interactable = false;
            return;
        }
        SoundBoard.PlaySoundEffect(SoundEffect.SHOP_BUY);
        shopScreen.SelectPack(this);
        shopScreen.StartPackOpening();
    }

    public void GetPackableItems(Customizable customizable) {

    }

    
}

/// <summary>
/// Packable skill entry identified only by its name string, which ToString returns.
/// </summary>
public class SkillCard : IPackable {
    public string abilityName { get; set; }

    public SkillCard(string spriteName) {
        abilityName = spriteName;
    }

    public override string ToString() {
        return abilityName;
    }
}
