/*
 * Singleton panel showing the player's name, code, country flag and Facebook avatar, with an input
 * field for renaming. Start wires the field's end-edit to SumitName, adds SetDataChangeName to the
 * public ChangeName delegate and starts two coroutines that fill the texts at the end of the frame
 * and load the avatar after 0.1 seconds. Other components call ChangeName after they write
 * OnlineCache.Name, so the texts refresh and the server gets a player update. Flag sprites are
 * looked up by lowercase country code.
 */
using JsonFx.Json;
using ZenveZa;
using Squadron1943.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileRanking : SgkSingleton<ProfileRanking>
{
    public Text txtName, Id;
    public InputField inputField;
    public Text txtIDInProfile;
    /// <summary>
    /// Null until Start adds SetDataChangeName, so invoking it from elsewhere before Start runs
    /// throws a NullReferenceException.
    /// </summary>
    public Action ChangeName;
    public Image Co, CoInProfile;
    public Image avartar;
    /// <summary>
    /// Read by Register to choose between the ranking popup and the endless-mode popup.
    /// </summary>
    public bool isShowRanking;
    bool isLoaded;
    public IDCountryData iDCountryData;

    void Start()
    {
        InputField.SubmitEvent _submitName = new InputField.SubmitEvent();
        _submitName.AddListener(SumitName);
        // Assigning a new SubmitEvent replaces any listeners already set on onEndEdit.
        inputField.onEndEdit = _submitName;
        ChangeName += SetDataChangeName;
        StartCoroutine(SetData());
        StartCoroutine(DelaySetData());
    }

    private void OnDestroy()
    {
        ChangeName -= SetDataChangeName;
    }

    public void Update()
    {
        if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(OnlineCache.FacebookId) && isLoaded == false && OnlineCache.FacebookId.Length>0)
        {
            avartar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[OnlineCache.FacebookId];
            isLoaded = true;
        }
    }

    public void ButtonProfile()
    {
        ZUIManager.Instance.OpenPopup("UIProfile");
        SoundBase._instance.PlayOne(SoundBase._instance.ChonMode, 1f);
    }

    IEnumerator SetData()
    {
        yield return new WaitForEndOfFrame();
        iDCountryData.CheckLoad();
        txtName.text = OnlineCache.Name;
        inputField.text = OnlineCache.Name;
        Id.text = "ID: " + OnlineCache.Code;
        txtIDInProfile.text = "ID: " + OnlineCache.Code;
        // The flags change only when Co is assigned and a country is cached; a code such as "US"
        // is looked up as "us".
        if (Co != null && !String.IsNullOrEmpty(OnlineCache.Country))
        {
            Co.sprite = GetSpriteCountry(OnlineCache.Country.ToLower());
            CoInProfile.sprite = GetSpriteCountry(OnlineCache.Country.ToLower());
        }
    }
    IEnumerator DelaySetData()
    {
        yield return new WaitForSeconds(0.1f);
        LoadAvatar(OnlineCache.FacebookId);
    }

    public void SetDataChangeName()
    {
        // Does nothing when the Id text is unassigned, which also skips the server update.
        if (Id != null)
        {
            Debug.Log("name done enter");
            inputField.text = OnlineCache.Name;
            txtName.text = OnlineCache.Name;
            new CSUpdatePlayer(Player.GetCurPlayer()).Send();
        }
    }

    void SumitName(string newName)
    {
        // An empty submission puts the cached name back into the field instead of clearing it.
        if (newName.Length != 0)
        {
            OnlineCache.Name = newName;
            txtName.text = OnlineCache.Name;
            inputField.text = OnlineCache.Name;
            ChangeName();
        }
        else
        {
            inputField.text = OnlineCache.Name;
        }
    }

    public void LoadAvatar(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
            {
                avartar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
            }
            else
            {
                // The downloaded sprite is assigned later by Update, once the cache holds it under
                // this id.
                CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
            }
        }
        else
        {
            avartar.sprite = CacheAvatarManager.Instance.defaultAvatar;
        }
    }

    public Sprite GetSpriteCountry(string nameCountry)
    {
        // Returns null for an unknown code, which leaves the Image without a sprite.
        iDCountryData.CheckLoad();
        if (iDCountryData.Sprites.ContainsKey(nameCountry))
        {
            return iDCountryData.Sprites[nameCountry];
        }
        return null;
    }
}
