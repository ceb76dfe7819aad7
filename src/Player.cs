using UnityEngine;

/// <summary>
/// Manage the player
/// Move
/// indlude a gravity that can be switch
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// The order matters: AddCollisionParticle maps cube/white, cube/black, sphere/white,
    /// sphere/black to indices 0 to 3.
    /// </summary>
    public enum ColorEnum
    {
        white, black
    }

    /// <summary>
    /// Platforms are compared against these same values to choose which particle prefab to spawn.
    /// </summary>
    public enum ShapeEnum
    {
        cube, sphere
    }

    public ColorEnum playerColor = ColorEnum.white;

    public Material whiteMaterial;
    public Material blackMaterial;

    public ShapeEnum playerShape = ShapeEnum.cube;

    public GameObject rotatorObject = null;
    /// <summary>
    /// Counts degrees of the visual roll; it rises by 5 per physics step and stops at 90.
    /// </summary>
    private int rotatorCounter = 0;
    private Vector3 rotationVector = new Vector3();

    private bool haveInput = false;
    private Vector3 targetPos;
    public Animator sphereAnimator = null;
    public Animator cubeAnimator = null;
    public float movementSpeed = 1;

    public Rigidbody rigidbodyComp;
    public SkinnedMeshRenderer blendShapeMehsRender = null;
    
    public SkinnedMeshRenderer cubeMeshRenderer = null;


    public float jumpForce = 10;
    /// <summary>
    /// True while the player rests on a tile; it goes false from the moment of a jump until
    /// targetPos is reached.
    /// </summary>
    public bool setTargetPos = true; // use for the jump (is the player on an target position or in jump movement)
    public bool canMove = false;
    public bool inMenu = false;

    public LayerMask movingLayerMask;

    public Camera mainCamera;

    // for Color Switch
    private bool startColorChange = false;
    private float startColorChangeTime = 0f;
    public float colorChangingTime = 1f;

    // if you are using the Touch Controls Kit to controll the game
    public string touchPadName = string.Empty;

    public GameObject[] collisionFXParticles;
    public GameObject[] endFXParticles;

    /// <summary>
    /// It is set to 1 when a hop starts and reset by any collision, so a new hop can only begin
    /// after landing.
    /// </summary>
    private int movingCounter = 0;
    

    private void OnEnable()
    {
        // Registers with LevelData on every enable, so the most recently enabled player is the
        // target.
        LevelData.Instance.targetPlayer = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SwitchShape();
        }

        // The mesh swap follows the animator state rather than playerShape, so the visible mesh
        // changes only once the "cubeMode" state has been entered.
        if (sphereAnimator != null && blendShapeMehsRender != null && cubeMeshRenderer != null)
        {
            if (sphereAnimator.GetCurrentAnimatorStateInfo(0).IsName("cubeMode") && cubeMeshRenderer.enabled == false)
            {
                blendShapeMehsRender.enabled = false;
                cubeMeshRenderer.enabled = true;
            }
            else if (!sphereAnimator.GetCurrentAnimatorStateInfo(0).IsName("cubeMode") && blendShapeMehsRender.enabled == false)
            {
                blendShapeMehsRender.enabled = true;
                cubeMeshRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Move the Player
    /// </summary>
    private void FixedUpdate()
    {
        if (startColorChange)
        {
            canMove = false;

            if (playerColor == ColorEnum.white)
            {
                Color color = Color.Lerp(whiteMaterial.color, blackMaterial.color, (Time.time - startColorChangeTime) / colorChangingTime);
                blendShapeMehsRender.material.color = color;
                cubeMeshRenderer.material.color = color;
            }
            else if (playerColor == ColorEnum.black)
            {
                Color color = Color.Lerp(blackMaterial.color, whiteMaterial.color, (Time.time - startColorChangeTime) / colorChangingTime);
                blendShapeMehsRender.material.color = color;
                cubeMeshRenderer.material.color = color;
            }

            // Movement stays blocked for the whole change; the final material is assigned only
            // when the duration has run out.
            if (startColorChangeTime + colorChangingTime < Time.time)
            {
                canMove = true;
                startColorChange = false;
                if (playerColor == ColorEnum.white)
                {
                    playerColor = ColorEnum.black;
                    blendShapeMehsRender.material = blackMaterial;
                    cubeMeshRenderer.material = blackMaterial;
                }
                else if (playerColor == ColorEnum.black)
                {
                    playerColor = ColorEnum.white;
                    blendShapeMehsRender.material = whiteMaterial;
                    cubeMeshRenderer.material = whiteMaterial;
                }
            }
        }

        // Everything below, including finishing a hop already in progress, is skipped while
        // canMove is false or no camera is set.
        if (!canMove || mainCamera == null)
        {
            return;
        }

        // A new hop needs the previous input released (haveInput false) and a landing since the
        // last hop (movingCounter 0).
        if (!haveInput && movingCounter < 1) // if no input is pressend
        {
            if ((setTargetPos && Input.GetAxis("Horizontal") != 0) || // keyboard input
                (setTargetPos && Input.GetAxis("Vertical") != 0) || // keyboard input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") >= 0.8) || // TouchControls input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") <= -0.8) || // TouchControls input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") >= 0.8) || // TouchControls input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") <= -0.8)) // TouchControls input
            {
                // targetPos starts at the current position; if no direction is free it stays equal
                // to it and no hop happens.
                targetPos = gameObject.transform.position;

                if (Input.GetAxis("Horizontal") > 0 || TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") >= 0.8) // only one direction is good, moveing on diagonals is not allowed (for the first version)
                {
                    Debug.DrawRay(gameObject.transform.position, Vector3.right, Color.black, 1f);
                    // A hit within one unit on movingLayerMask blocks the step, so the move, the
                    // roll and the jump are all skipped.
                    if(!Physics.Raycast(targetPos, Vector3.right, 1f, movingLayerMask))
                    {
                        rotatorObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
                        targetPos.x++;
                        // Eighteen steps of 5 degrees give the 90 degree roll that rotatorCounter
                        // counts.
                        rotationVector = new Vector3(0, 0, -5);
                    }
                }
                else if (Input.GetAxis("Horizontal") < 0 || TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") <= -0.8) // only one direction is good, moveing on diagonals is not allowed (for the first version)
                {
                    Debug.DrawRay(gameObject.transform.position, Vector3.left, Color.black, 1f);
                    if(!Physics.Raycast(targetPos, Vector3.left, 1f, movingLayerMask))
                    {
                        rotatorObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.back);
                        targetPos.x--;
                        rotationVector = new Vector3(0, 0, 5);
                    }
                }
                else if (Input.GetAxis("Vertical") < 0 || TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") <= -0.8) // only one direction is good, moveing on diagonals is not allowed (for the first version)
                {
                    Debug.DrawRay(gameObject.transform.position, Vector3.back, Color.black, 1f);
                    if(!Physics.Raycast(targetPos, Vector3.back, 1f, movingLayerMask))
                    {
                        rotatorObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
                        targetPos.z--;
                        rotationVector = new Vector3(-5, 0, 0);
                    }
                }
                else if (Input.GetAxis("Vertical") > 0 || TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") >= 0.8) // only one direction is good, moveing on diagonals is not allowed (for the first version)
                {
                    Debug.DrawRay(gameObject.transform.position, Vector3.forward, Color.black, 1f);
                    if(!Physics.Raycast(targetPos, Vector3.forward, 1f, movingLayerMask))
                    {
                        rotatorObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.left);
                        targetPos.z++;
                        rotationVector = new Vector3(5, 0, 0);
                    }
                }
                // Only an unblocked direction changes targetPos, so sound, jump force and the
                // locked state follow only a real move.
                if (targetPos != gameObject.transform.position) 
                {
                    haveInput = true;
                    movingCounter++;
                    rotatorCounter = 0;

                    // play jump sound
                    if (SoundManager.Instance)
                    {
                        SoundManager.Instance.Jump(1f);
                    }

                    // add the jump force
                    if (rigidbodyComp != null)
                    {
                        rigidbodyComp.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
                    }

                    setTargetPos = false;
                }
            }
        }
        else if (haveInput && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && 
                TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") == 0 && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") == 0 &&
                Input.touchCount == 0 && Input.GetMouseButton(0) == false) // the plerer have stopped to press to move button
        {
            // Releasing all keys, touches and the mouse button re-arms input, so holding a
            // direction does not chain hops.
            haveInput = false;
        }

        // not moove or rotate the player while he is on the ground, than mave him to the target position
        if(!setTargetPos)
        {
            // rotate the rotator object (with the visual object) to give an visual impression for the player
            if (rotatorCounter < 90 && rotatorObject != null)
            {
                rotatorObject.transform.Rotate(rotationVector, Space.World);
                rotatorCounter += 5;
            }

            
            // The snap below happens once the next step would reach or pass the target. Example:
            // with speed 1 and deltaTime 0.02 a step is 0.02, so it snaps once the remaining
            // distance is 0.02 or less.
            float distance = Vector3.Distance(targetPos, gameObject.transform.position); // les distance between the last frame and now
            Vector3 direction = (targetPos - gameObject.transform.position); // to know what way the player has to go
            direction = direction.normalized * movementSpeed; // with the new normalized direction the player have the right speed
            Vector3 nextPos = gameObject.transform.position + (direction * Time.deltaTime); // getting his target position for the next frame
            // createt for the next if-condition that the player can have more then one units distance between two frames without putting a target position
            float nextDistance = Vector3.Distance(nextPos, transform.position);

            if (distance > nextDistance) // if he is far away from his target position he can go directly to his target position
            {
                gameObject.transform.position += (direction * Time.deltaTime); // move the player
            }
            else // if he can reach his position (with one or more units per frame) he can't go there with one unit per frame he has to go directly there 
            {
                // Snapping keeps positions on exact whole-tile values; targetPos.y is the height
                // from the start of the hop, so the upward jump force is not reflected here.
                gameObject.transform.position = targetPos;
                setTargetPos = true; // and he has reached his position to that he can jump again (or has to falling)
            }    
        }
    }

    /// <summary>
    /// De/Activate the gravity for the player.
    /// </summary>
    public void ActivatePlayerGravity()
    {
        if (rigidbodyComp != null)
        {
            rigidbodyComp.useGravity = true;
        }
    }

    /// <summary>
    /// De/Activate the gravity for the player.
    /// </summary>
    public void DeactivatePlayerGravity()
    {
        if (rigidbodyComp != null)
        {
            rigidbodyComp.useGravity = false;
        }
    }

    /// <summary>
    /// Switch between Cube and Sphere
    /// </summary>
    public void SwitchShape()
    {
        // Shape changes are refused during a colour change and in the menu, because canMove is
        // false then.
        if (!canMove || inMenu)
        {
            return;
        }

        if (sphereAnimator != null)
        {
            // The animator bool "shape" is the source of truth: true means cube, false means
            // sphere; playerShape is set to match it.
            if (sphereAnimator.GetBool("shape")) // switch to Sphere (bool is true = cube shape, bool is false= sphere shape)
            {
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.Shift("Shift Sphere");
                }
                sphereAnimator.SetBool("shape", false);
                playerShape = ShapeEnum.sphere;
            }
            else if (!sphereAnimator.GetBool("shape")) // switch to Cube (bool is true = cube shape, bool is false= sphere shape)
            {
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.Shift("Shift Dice");
                }
                sphereAnimator.SetBool("shape", true);
                playerShape = ShapeEnum.cube;
            }
        }
    }

    public void OnCollisionEnter(Collision ohter)
    {
        // Any contact counts as a landing and permits the next hop.
        movingCounter = 0;

        // Resets the roll left behind by the hop so the next one starts from a neutral
        // orientation.
        rotatorObject.transform.rotation = Quaternion.identity;

        if (sphereAnimator && cubeAnimator)
        {
            if (playerShape == ShapeEnum.sphere)
            {
                sphereAnimator.SetTrigger("landing");
            }
            else if (playerShape == ShapeEnum.cube)
            {
                cubeAnimator.SetTrigger("landing");
            }
        }
    }

    public void SwitchColor()
    {
        if (blendShapeMehsRender != null && whiteMaterial != null && blackMaterial != null && cubeMeshRenderer != null)
        {
            startColorChangeTime = Time.time;
            startColorChange = true;

            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.ColorSwitch();
            }
        }
    }

    /// <summary>
    /// Add the collision particle to the platform
    /// </summary>
    /// <param name="platform">The platform where the particle show be activated</param>
    public void AddCollisionParticle(Platform platform, bool state)
    {
        // All four shape/colour prefabs must be set; otherwise no particle is spawned.
        if (collisionFXParticles.Length < 4)
        {
            return;
        }
        
        // When state is true the player's shape and colour choose the prefab; when false the
        // platform's do.
        if (state)
        {

            int index = -1;

            if (playerShape == ShapeEnum.cube)
            {
                if (playerColor == ColorEnum.white)
                {
                    index = 0;
                }
                else if (playerColor == ColorEnum.black)
                {
                    index = 1;
                }
            }
            else if (playerShape == ShapeEnum.sphere)
            {
                if (playerColor == ColorEnum.white)
                {
                    index = 2;
                }
                else if (playerColor == ColorEnum.black)
                {
                    index = 3;
                }
            }

            if (index > -1)
            {
                Vector3 pos = platform.gameObject.transform.position;
                // The small lift keeps the effect just above the platform surface.
                pos.y += 0.05f;
                Instantiate(collisionFXParticles[index], pos, Quaternion.identity);
            }
        }
        else if (!state)
        {
            int index = -1;

            if (platform.platformShape == ShapeEnum.cube)
            {
                if (platform.platformColor == ColorEnum.white)
                {
                    index = 0;
                }
                else if (platform.platformColor == ColorEnum.black)
                {
                    index = 1;
                }
            }
            else if (platform.platformShape == ShapeEnum.sphere)
            {
                if (platform.platformColor == ColorEnum.white)
                {
                    index = 2;
                }
                else if (platform.platformColor == ColorEnum.black)
                {
                    index = 3;
                }
            }

            if (index > -1)
            {
                Vector3 pos = platform.gameObject.transform.position;
                pos.y += 0.05f;
                Instantiate(collisionFXParticles[index], pos, Quaternion.identity);
            }
        }
    }

    public void AddEndParticle(Platform platform)
    {
        // Needs all four finish prefabs, indexed in the same order as the collision particles.
        if (endFXParticles.Length < 4)
        {
            return;
        }

        if (platform.platformShape == ShapeEnum.cube)
        {
            if (platform.platformColor == ColorEnum.white)
            {
                Instantiate(endFXParticles[0], platform.gameObject.transform.position, Quaternion.identity);
            }
            else if (platform.platformColor == ColorEnum.black)
            {
                Instantiate(endFXParticles[1], platform.gameObject.transform.position, Quaternion.identity);
            }
        }
        else if (platform.platformShape == ShapeEnum.sphere)
        {
            if (platform.platformColor == ColorEnum.white)
            {
                Instantiate(endFXParticles[2], platform.gameObject.transform.position, Quaternion.identity);
            }
            else if (platform.platformColor == ColorEnum.black)
            {
                Instantiate(endFXParticles[3], platform.gameObject.transform.position, Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// The input KeyDown "Space" switch normaly the shape, but you can't use a finger to switch.
    /// After this, you can use a finger to switch and you should switch the object when this function is true.
    /// </summary>
    /// <returns>If true: switch shape</returns>
    public bool CanSwitchShapeByButtonInput()
    {
        if (movingCounter < 1) // if no input is pressend
        {
            if ((setTargetPos && Input.GetAxis("Horizontal") == 0) && // keyboard input
                (setTargetPos && Input.GetAxis("Vertical") == 0) && // keyboard input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") <= 0.1) && // TouchControls input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Vertical") >= -0.1) && // TouchControls input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") <= 0.1) && // TouchControls input
                (setTargetPos && TouchControlsKit.TCKInput.GetAxis(touchPadName, "Horizontal") >= -0.1)) // TouchControls input
            {
                // Marks input as pending so FixedUpdate waits for a release before allowing the
                // next hop.
                haveInput = true;
                return true;
            }
        }

        return false;
    }
}
