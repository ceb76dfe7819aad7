/*
 * Handles a platform piece that switches the player's colour on contact and then sinks. On enable
 * it records its placed position, drops to the shared down height, and tints its third material
 * with the level colour. MoveUp and MoveDown only set a target, which Update approaches at a fixed
 * speed. A movable Player touching it while it is active gets a particle and a colour switch, and
 * the piece turns inactive. Once any collider leaves an inactive piece, the piece goes down until
 * Reactivate raises it again.
 */
using UnityEngine;

public class SwitchColor : MonoBehaviour {

    public GameObject[] colorChangingParticle = null;
    public bool isActive = true;
    private Vector3 currentPosTarget;
    private bool isHighMoving;
    private Vector3 downPos;
    /// <summary>
    /// normalPos is the position at enable time, and downPos keeps its x and z but takes y from
    /// GlobalVariables.levelPlatformDownYPos.
    /// </summary>
    private Vector3 normalPos;

    void OnEnable()
    {
        normalPos = gameObject.transform.position;
        downPos = gameObject.transform.position;
        downPos.y = GlobalVariables.levelPlatformDownYPos;
        gameObject.transform.position = downPos;
        SetMaterialColorToLevelColor();
    }

    void Update()
    {
        if (isHighMoving)
        {
            Vector3 direction = currentPosTarget - gameObject.transform.position;
            direction = direction.normalized;
            float dis = Vector3.Distance(currentPosTarget, gameObject.transform.position);

            // A fixed-speed step can overshoot, so within 0.05 units the piece snaps to the target
            // and stops moving.
            if (dis > 0.05f)
            {
                gameObject.transform.position += direction * GlobalVariables.platformYMovingSpeed * Time.deltaTime;
            }
            else
            {
                gameObject.transform.position = currentPosTarget;
                isHighMoving = false;
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (!isActive)
            return;

        Player player = other.gameObject.GetComponent(typeof(Player)) as Player;

        // Contact while the player cannot move does not switch its colour.
        if (player != null && player.canMove)
        {
            // The particle is chosen before SwitchColor, so it matches the colour the player had
            // on contact.
            AddFxParticle(player);
            player.SwitchColor();
            // While inactive, later collisions are ignored until Reactivate.
            isActive = false;
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (!isActive)
        {
            MoveDown();
        }
    }

    void AddFxParticle(Player player)
    {
        // Both prefabs are required: index 0 is used for a white player and index 1 for a black
        // one.
        if (colorChangingParticle.Length < 2)
            return;

        if (player.playerColor == Player.ColorEnum.white)
        {
            Instantiate(colorChangingParticle[0], gameObject.transform.position, Quaternion.identity);
        }
        else if (player.playerColor == Player.ColorEnum.black)
        {
            Instantiate(colorChangingParticle[1], gameObject.transform.position, Quaternion.identity);
        }
    }

    public void MoveUp()
    {
        isHighMoving = true;
        currentPosTarget = normalPos;
    }

    public void MoveDown()
    {
        isHighMoving = true;
        currentPosTarget = downPos;
    }

    public void StartBuilding()
    {
        MoveUp();
    }

    public void Reactivate()
    {
        // An active piece is left where it is.
        if (isActive)
            return;

        isActive = true;
        MoveUp();
    }

    public void SetMaterialColorToLevelColor()
    {
        Renderer r = gameObject.GetComponent(typeof(Renderer)) as Renderer;

        if (r != null)
        {
            // Renderer.materials returns a copy, so the edited array must be assigned back. Index
            // 2 needs at least three materials, and the colour comes from the object tagged
            // levelData.
            Material[] ms = r.materials;
            ms[2].color = GameObject.FindGameObjectWithTag("levelData").GetComponent<LevelData>().levelColor;
            r.materials = ms;
        }
    }
}
