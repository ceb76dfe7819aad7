/*
 * Colours a Text opposite to the player: black for a white player and white for a black one. It
 * finds the player by the "player" tag at the lifecycle point chosen by targetUpdateType. Any
 * other player colour leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextStateController : MonoBehaviour {
	
    Text targetText = null;

    /// <summary>
    /// Reuses UIImageStateController's enum, so both controllers are configured the same way.
    /// </summary>
    public UIImageStateController.UpdateType targetUpdateType = UIImageStateController.UpdateType.OnEnable;

    void Awake()
    {
        if (targetUpdateType == UIImageStateController.UpdateType.Awake)
        {
            ChangeImage();
        }
    }

    void OnEnable()
    {
        if (targetUpdateType == UIImageStateController.UpdateType.OnEnable)
        {
            ChangeImage();
        }
    }

    void Update()
    {
        if (targetUpdateType == UIImageStateController.UpdateType.Update)
        {
            ChangeImage();
        }
    }

    void ChangeImage()
    {
        // The Text is looked up once and cached, while the player is looked up on every call.
        if (targetText == null)
            targetText = this.gameObject.GetComponent(typeof(Text)) as Text;

        if (targetText == null)
            return;

        Player player = GameObject.FindGameObjectWithTag("player").GetComponent(typeof(Player)) as Player;

        if (player != null)
        {
            if (player.playerColor == Player.ColorEnum.white)
            {
                targetText.color = Color.black;
            }

            if (player.playerColor == Player.ColorEnum.black)
            {
                targetText.color = Color.white;
            }
        }
    }
}
