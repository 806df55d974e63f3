/*
 * Downloads images by URL in the background and stores them as sprites in a dictionary keyed by an
 * id, so list items can poll it until their avatar arrives. Instance returns an existing component
 * or creates one on a new GameObject. Awake keeps the first one across scene loads. Downloads run
 * as coroutines on this component, so it must stay active while they finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CacheAvatarManager : MonoBehaviour
{
	protected static CacheAvatarManager _instance;

	protected bool _enabled;

	public Sprite defaultAvatar;

	public Dictionary<string, Sprite> dictImageDownloaded = new Dictionary<string, Sprite>();

	public static CacheAvatarManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<CacheAvatarManager>();
				if (_instance == null)
				{
					GameObject managerObject = new GameObject();
					_instance = managerObject.AddComponent<CacheAvatarManager>();
				}
			}
			return _instance;
		}
	}

	private void Awake()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		// The first instance to wake (or the one Instance found before it woke) is kept and any
		// later duplicate destroys itself.
		if (_instance == null || _instance == this)
		{
			_instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
			_enabled = true;
		}
		else if (this != _instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void DownloadImageFormUrl(string imageLink, string id)
	{
		StartCoroutine(DownloadImage(imageLink, id));
	}

	private IEnumerator DownloadImage(string imageLink, string id)
	{
		WWW www = new WWW(imageLink);
		yield return www;
		Texture2D texture = www.texture;
		if (texture != null)
		{
			Sprite avatar = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			// Nothing stops two downloads for one id from running at once; the first sprite stored
			// is kept and later ones are dropped.
			if (!dictImageDownloaded.ContainsKey(id))
			{
				dictImageDownloaded.Add(id, avatar);
			}
		}
	}
}
