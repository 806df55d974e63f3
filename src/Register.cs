/*
 * Name-entry step shown before the ranking or endless-mode popup. ButtonGo is both the button
 * handler and, while this object is enabled, the handler for a successful Facebook login. It goes
 * on when a name was typed or Facebook is logged in: it closes the popup, opens the next popup
 * according to ProfileRanking.isShowRanking and, when logged in, requests the profile and friend
 * ids and sends them to the server. Otherwise it shows a warning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using DG.Tweening;
using JsonFx.Json;
using Squadron1943.Network;
using ZenveZa;

public class Register : MonoBehaviour
{
    public InputField inputField;
    public GameObject warningEnterName;

    void OnEnable()
    {
        // Lets a login that succeeds while this screen is open move on without a second tap.
        SocialManager.Instance.OnFacebookLoginSuccessed += ButtonGo;
    }

    private void OnDisable()
    {
        SocialManager.Instance.OnFacebookLoginSuccessed -= ButtonGo;
    }

    void Start()
    {
        InputField.SubmitEvent _submitEvent = new InputField.SubmitEvent();
        _submitEvent.AddListener(SumitName);
        inputField.onEndEdit = _submitEvent;
    }

    void SumitName(string newName)
    {
        // An empty name leaves OnlineCache.Name unchanged; any other name is stored and broadcast
        // through ChangeName.
        if(newName.Length != 0)
        {
            OnlineCache.Name = newName;
            ProfileRanking.Instance.ChangeName();
        }
    }

    public void ButtonGo()
    {
        // Either a typed name or an active Facebook login is enough to go on.
        if (inputField.text != string.Empty || FB.IsLoggedIn)
        {
            Debug.LogWarning(" register success ");
            Debug.LogWarning(" enter name " + inputField.text);
            ZUIManager.Instance.ClosePopup();
            if (ProfileRanking.Instance.isShowRanking)
            {
                ZUIManager.Instance.OpenPopup("UILocalRanking");
            }
            else
            {
                ZUIManager.Instance.OpenPopup("UIFightEndLess");
            }

            if (FB.IsLoggedIn)
            {
                FB.API("/me?fields=name,picture.width(135).height(135).type(normal)", HttpMethod.GET,delegate (IGraphResult result) {
                    // A failed request stops here, so the name, id and server state stay as they
                    // were.
                    if (!string.IsNullOrEmpty(result.Error))
                    {
                        return;
                    }
                    FBUser tempResponse = JsonReader.Deserialize<FBUser>(result.RawResult);
                    var aToken = AccessToken.CurrentAccessToken;
                    OnlineCache.Name = tempResponse.name;
                    // The id comes from the access token, not from the response body.
                    OnlineCache.FacebookId = aToken.UserId;

                    ProfileRanking.Instance.ChangeName();
                    ProfileRanking.Instance.LoadAvatar(OnlineCache.FacebookId);
                    new CSUpdatePlayer(Squadron1943.Network.Player.GetCurPlayer()).Send();
                    new CSFacebookConnect(aToken.TokenString, aToken.UserId,tempResponse.name).Send();
                });
               
                FB.API("/me?fields=friends",HttpMethod.GET,delegate (IGraphResult result) {
                    FBUser tempResponse = JsonReader.Deserialize<FBUser>(result.RawResult);
                    // Sends the friend ids only when at least one friend is returned.
                    if(tempResponse.friends.data.Count > 0)
                    {
                        JSONObject friendIds = ExJSONExtensions.ToJsonObject("[]");
                        for(int i = 0; i < tempResponse.friends.data.Count; i++)
                        {
                            friendIds.AddItem(tempResponse.friends.data[i].id);
                        }
                        new CSFacebookFriends(friendIds.ToJson()).Send();
                    }
                });
            }
        }
        else if(warningEnterName.activeSelf == false)
        {
            warningEnterName.SetActive(true);
        }
        // Plays on every call, including calls from the login event.
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }


    public void ButtonLoginFB()
    {
        SocialManager.Instance.FBLogIn();
        SoundBase.instance.PlayOne(SoundBase.instance.Click, 1f);
    }
}
