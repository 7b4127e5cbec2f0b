/*
 * Loads sprites from Resources. Common sprites come from ImageCommon/, and skinned ones from a
 * Skin<id>/ folder picked by the saved skin. ExchangeSkin walks a UI tree and swaps each sprite
 * for the same-named one in the current skin.
 */
using Mono.Xml;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{
	private GameSave gameSaved;

	public static ResourceManager Instance;

	private string resPath;

	void Awake()
	{
		Instance = this;
	}

	public void SetSkinPath()
	{
		resPath = "Skin" + GameManager.Instance.gameSaved.skinId.ToString () + "/";
	}

	public Sprite GetCommonSprite(string name)
	{
		DebugManager.DebugLog(ClassName.ResourceManager, "ImageCommon/" + name);
		return Resources.Load("ImageCommon/" + name, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// The value 1001 means the saved skin is used. With saved skin 1003, GetSprite("bg") loads
	/// Skin1003/bg, while GetSprite("bg", 1002) loads Skin1002/bg.
	/// </summary>
	public Sprite GetSprite(string name,int skinId = 1001)
	{
		resPath = "Skin" + GameManager.Instance.gameSaved.skinId.ToString () + "/";
		if(skinId != 1001)
		{
			resPath = "Skin" + skinId + "/";
		}
		DebugManager.DebugLog (ClassName.ResourceManager, resPath + name);
		return Resources.Load (resPath + name, typeof(Sprite)) as Sprite;
	}



	public void ExchangeSkin(Transform tran)
	{
		// Only descendants of tran are visited, not tran itself. If no skin sprite is found, the
		// old sprite is kept.
		for (int i = 0; i < tran.childCount; i++) {
			Transform child = tran.GetChild (i);
			Image image = child.GetComponent<Image> ();
			// An Image without a sprite, such as a plain colour panel, is skipped.
			if (image != null && image.sprite != null) {
				DebugManager.DebugLog (ClassName.ResourceManager, image.name);
				// The lookup is by sprite name, so skin assets must keep the common names.
				Sprite sprite = GetSprite (image.sprite.name);
				if (sprite != null) {
					image.sprite = sprite;
				}
			}
			if (child.childCount > 0) {
				ExchangeSkin (child);
			}
		}
		return;
	}
}
