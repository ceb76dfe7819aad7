/*
 * Sets an Image's sprite to match the colour and shape of the object tagged "player". It does this
 * at Awake, at OnEnable or on every frame, as targetUpdateType selects. ChangeImage caches the
 * Image but looks up the player on every call, so the Update mode searches by tag once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIImageStateController : MonoBehaviour {
	
    Image targetImage = null;
    public bool switchOnlyByColor = false;

    public Sprite whiteCubeSprite = null;
    public Sprite whiteSphereSprite = null;
    public Sprite blackCubeSprite = null;
    public Sprite blackSphereSprite = null;

    /// <summary>
    /// This enum is shared with UITextStateController.
    /// </summary>
    public enum UpdateType
    {
        OnEnable,
        Awake,
        Update
    }

    public UpdateType targetUpdateType = UpdateType.OnEnable;

    void Awake()
    {
        if (targetUpdateType == UpdateType.Awake)
        {
            ChangeImage();
        }
    }

    void OnEnable()
    {
        if (targetUpdateType == UpdateType.OnEnable)
        {
            ChangeImage();
        }
    }

    void Update()
    {
        if (targetUpdateType == UpdateType.Update)
        {
            ChangeImage();
        }
    }

    void ChangeImage()
    {
        if (targetImage == null)
            targetImage = this.gameObject.GetComponent(typeof(Image)) as Image;

        if (targetImage == null)
            return;

        Player player = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(Player)) as Player;

        if (player != null)
        {
            if (player.playerColor == Player.ColorEnum.white)
            {
                // With switchOnlyByColor set, the cube sprite is assigned for either shape, even
                // when it is null. The sphere check below can then replace it. For example, a
                // white sphere with whiteSphereSprite set ends on whiteSphereSprite, and without
                // it ends on whiteCubeSprite.
                if ((player.playerShape == Player.ShapeEnum.cube && whiteCubeSprite != null) || switchOnlyByColor)
                {
                    targetImage.sprite = whiteCubeSprite;
                }

                // Shape checks run one after another rather than as else branches, so the sphere
                // sprite wins whenever it applies.
                if(player.playerShape == Player.ShapeEnum.sphere && whiteSphereSprite != null)
                {
                    targetImage.sprite = whiteSphereSprite;					
                }
            }
            else if (player.playerColor == Player.ColorEnum.black)
            {
                // This mirrors the white case for a black player.
                if ((player.playerShape == Player.ShapeEnum.cube && blackCubeSprite != null) || switchOnlyByColor)
                { 
                    targetImage.sprite = blackCubeSprite;					
                }

                if (player.playerShape == Player.ShapeEnum.sphere && blackSphereSprite != null)
                {
                    targetImage.sprite = blackSphereSprite;
                }
            }
        }
    }
}
