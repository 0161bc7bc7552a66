using System.Collections;
using UnityEngine;

public class LeaderboardItemView : MonoBehaviour
{
	private void Start()
	{
		this.inviteButton.ButtonPressedEvent += delegate(tk2dButton a)
		{
		};
	}

	private void SetPhoto(Texture photo)
	{
		this.photoSprite.renderer.material.mainTexture = photo;
	}

	public void SetFriendInfo(FriendInfo friendInfo)
	{

		// Stops any earlier LoadPhoto, which would otherwise store its texture into the new
		// friend's avatar.
		base.StopAllCoroutines();
		this._friendInfo = friendInfo;
		if (this._friendInfo.avatar == null)
		{
			this.SetPhoto(this.defaultAvatar);
			// StartCoroutine needs an active object, hence the activeInHierarchy check.
			if(!string.IsNullOrEmpty(_friendInfo.gamecenterId) && base.gameObject.activeInHierarchy)
				base.StartCoroutine(this.LoadPhoto("file://" + this._friendInfo.gamecenterPhoto));
		}
		else
		{
			this.SetPhoto(this._friendInfo.avatar);
		}
		this.nameText.text = this._friendInfo.name;
		this.nameText.Commit();
		this.positionText.text = this._friendInfo.position.ToString();
		this.positionText.Commit();
		if (this._friendInfo.isInstaled)
		{
			this.scoreText.text = this._friendInfo.score.ToString();
			this.scoreText.Commit();
			this.invite.SetActive(false);
		}
		else
		{
			this.scoreText.text = string.Empty;
			this.scoreText.Commit();
			this.invite.SetActive(true);
		}
		// The background shows only on odd positions: 3 shows it, 4 hides it.
		if (this._friendInfo.position % 2 == 0)
		{
			this.backgroundSprite.gameObject.SetActive(false);
		}
		else
		{
			this.backgroundSprite.gameObject.SetActive(true);
		}
	}

	private IEnumerator LoadPhoto(string path)
	{
		if (path == null || path.Length == 0)
		{
			yield break;
		}
		WWW www = new WWW(path);
		yield return www;
		// Empty downloads and GIF data are dropped, leaving the default avatar.
		if (www.bytes.Length == 0 || this.isGIF(www))
		{
			yield break;
		}
		if (www.bytes.Length > 0 && www.texture != null)
		{
			this._friendInfo.avatar = www.texture;
			this.SetPhoto(www.texture);
		}
		yield break;
	}

	private bool isGIF(WWW www)
	{
		// Checks the first three bytes for the GIF signature.
		return www.bytes.Length >= 3 && www.bytes[0] == 'G' && www.bytes[1] == 'I' && www.bytes[2] == 'F';
	}

	[SerializeField]
	private GameObject photoSprite;

	[SerializeField]
	private tk2dTextMesh nameText;

	[SerializeField]
	private tk2dTextMesh positionText;

	[SerializeField]
	private tk2dTextMesh scoreText;

	[SerializeField]
	private tk2dSlicedSprite backgroundSprite;

	[SerializeField]
	private tk2dButton inviteButton;

	[SerializeField]
	private GameObject invite;

	[SerializeField]
	private Texture defaultAvatar;

	private FriendInfo _friendInfo;
}
