/*
 * Shop panel kept across scene loads. Awake keeps the first instance and destroys later
 * duplicates. BtnShop opens the panel, logs a Firebase click and plays a sound; in the Menu scene
 * it does so only while the PanelSpecialOffer and StartPack objects under Canvas are both
 * inactive. BtnExitShop hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Elite.Data;
using Firebase.Analytics;

public class Shop : MonoBehaviour
{
    public const string KEYBUTTON = "KEY_BUTTON";
    Sequence mySequence;
    public GameObject ShopGame;
    public Text StarShop;
    public Text starRewardVideo;
    public int check;
    public int SaveDay;
    public int index;
    public int checkBonous;
    public GameObject PackNorm;
    public GameObject PackSaleOff;
    public GameObject PackBonous;
    public GameObject PackSale699;
    public GameObject PackSale1199;
    public GameObject PackSale2499;

    DateTime LastDateTime;
    DateTime LastDateTime2;
    public int Acount;
    public int acountDay;
    public Button chestButton;
    public static Shop instance;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Called with the component, which Unity applies to its whole GameObject, so the panel
            // survives scene changes.
            DontDestroyOnLoad(this);
        }
        else Destroy(gameObject);
    }

            
    public void BtnShop()
    {
        if(SceneManager.GetActiveScene().name == "Menu")
        {
            // Canvas and both children must exist in the Menu scene, or Find returns null and this
            // line throws.
            if(GameObject.Find("Canvas").transform.Find("PanelSpecialOffer").gameObject.activeSelf == false &&  GameObject.Find("Canvas").transform.Find("StartPack").gameObject.activeSelf == false)
            {
                ShopGame.SetActive(true);
                FirebaseLogger.LogButtonClick("Shop", "Back");
                SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
            }
        }
        else
        {
            ShopGame.SetActive(true);
            FirebaseLogger.LogButtonClick("Shop", "Back");
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }
    }

    public void BtnExitShop()
    {
        ShopGame.SetActive(false);
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    public static bool checkStar = false;
}
