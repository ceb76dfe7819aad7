/*
 * Carries the player between a platform's start point and a point offset from it. During each trip
 * it fades the ground plane's colour between the default colour and the world's colour. A Player
 * landing while the platform is idle, and after a 0.2 s cooldown, starts a trip. FixedUpdate then
 * moves the platform and the player together and hides both fall colliders. On arrival it snaps
 * into place, enables the arrival point's fall collider, flips the target and restarts the
 * cooldown. The sound parameter PlatMove is set to 1 at the start and 2 at arrival, then reset to
 * 0 one second later.
 */
using UnityEngine;
using System.Collections;

public class WorldChangingPlatform : MonoBehaviour {
	
    public int worldIndex = 0;
    public bool goToNextPoint = false;
    private Vector3 aPosition = new Vector3(0,0,0);
    /// <summary>
    /// This offset is added to the enable-time position to give point B.
    /// </summary>
    public Vector3 bPositionFromStartPoint = new Vector3(0, 0, 0);
    private Vector3 bPosition = new Vector3(0, 0, 0);
    
    public GameObject aPosFallCollider=null;
    public GameObject bPosFallCollider=null;

    /// <summary>
    /// This is the cooldown in seconds after a trip starts or ends, during which the platform
    /// neither moves nor accepts a rider.
    /// </summary>
    private float waitingTime = 0.2f;
    private float startWaitingTime = 0.0f;

    public Color aPosColor = new Color(0.8f,0.78f,0.75f);
    public Color bPosColor = new Color(1.0f, 0.9f, 0.35f);
    private Renderer backgroundPlaneRenderer = null;
    public float movementSpeed = 3.0f;
    private Vector3 targetPoint = new Vector3(0, 0, 0);
    public Player playerObject = null;

	public FMODUnity.StudioEventEmitter soundEmitter;
	
	void OnEnable()
    {
        aPosition = gameObject.transform.position;

        bPosition = gameObject.transform.position + bPositionFromStartPoint;

        this.startWaitingTime = Time.time;

        transform.position = aPosition;

		// The first trip always goes from A to B.
		targetPoint = bPosition;

		GameObject background = GameObject.FindGameObjectWithTag("GroundPlane");

        if(background!=null)
        {
            backgroundPlaneRenderer = (Renderer)background.GetComponent(typeof(Renderer));
        }

        MeshRenderer r = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));

        // Without Scores.Instance, the inspector colours and the material are kept as they are.
        if(Scores.Instance!=null)
        {
            Material[] ms = r.materials;
            ms[1].color = Scores.Instance.worlds[worldIndex].mainColor;
            r.materials = ms;

            aPosColor = Scores.Instance.groundColor;
            bPosColor = Scores.Instance.worlds[worldIndex].groundColor;
        }
    }

    void FixedUpdate()
    {
        // Movement begins only once 0.2 s have passed since the player landed, and only while a
        // rider is set.
        if(goToNextPoint && playerObject && (this.startWaitingTime + this.waitingTime) < Time.time)
        {
            if (backgroundPlaneRenderer)
            {
				Color lerpColor = new Color();

				if (targetPoint == bPosition) 
				{
                    // The lerp factor is seconds since the cooldown ended times 4, and Lerp clamps
                    // it to 1. The fade therefore finishes 0.25 s into the movement; for example,
                    // 0.1 s in gives 0.4.
                    lerpColor = Color.Lerp(aPosColor, bPosColor, (Time.time- (this.startWaitingTime + this.waitingTime))*4);
				}
				else if (targetPoint == aPosition) 
				{
                    lerpColor = Color.Lerp(bPosColor, aPosColor, (Time.time- (this.startWaitingTime + this.waitingTime))*4);                   
				}

                backgroundPlaneRenderer.material.color = lerpColor;

            }
            

            Vector3 currentPosition = gameObject.transform.position;
            float dis = Vector3.Distance(targetPoint, currentPosition);
			
            Vector3 direction = targetPoint - currentPosition;
			// The direction is scaled to movementSpeed units per second.
			direction = direction.normalized * movementSpeed;

            Vector3 nextPoint =  currentPosition + direction * Time.deltaTime;
            float nextDistance = Vector3.Distance(nextPoint , currentPosition);

            if (aPosFallCollider && bPosFallCollider)
            {
                aPosFallCollider.SetActive(false);
                bPosFallCollider.SetActive(false);
            }

            // The platform stops when the next step would reach or pass the target. For example,
            // at speed 3 with a 0.02 s step, each move is 0.06, so at a distance of 0.05 it snaps.
            if (dis > nextDistance && dis > 0.01f)
            {
                gameObject.transform.position +=      direction * Time.deltaTime;

                // The player is shifted by the same amount so it rides along.
                playerObject.gameObject.transform.position += direction * Time.deltaTime;

                playerObject.canMove = false;
            }
            else
            {    
				PlateMoveEnd();

				gameObject.transform.position = targetPoint;
                playerObject.canMove = true;
				
				// The fall collider at the point just reached is the one enabled.
				if (targetPoint == aPosition)
				{
                    if (aPosFallCollider && bPosFallCollider)
                    {
                        aPosFallCollider.SetActive(true);
                        bPosFallCollider.SetActive(false);
                    }
                    targetPoint = bPosition;
				}
				else if (targetPoint == bPosition)
				{
                    if (aPosFallCollider && bPosFallCollider)
                    {
                        aPosFallCollider.SetActive(false);
                        bPosFallCollider.SetActive(true);
                    }

                    targetPoint = aPosition;
                }

                goToNextPoint = false;
                // Restarting the timer here gives the cooldown after arrival as well.
                this.startWaitingTime = Time.time;
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // While a rider is recorded, a new trip cannot start. Because the exit handler clears the
        // rider only when the platform is idle, the player must leave and land again to ride back.
        if (playerObject != null)
            return;

        if (goToNextPoint == false && (this.startWaitingTime + this.waitingTime) < Time.time )
        {
            Player p = other.gameObject.GetComponent(typeof(Player)) as Player;

            // Only a player starts a trip; another collider leaves the platform waiting.
            if(p)
            {
                goToNextPoint = true;
                this.startWaitingTime = Time.time;
				PlateMoveStart();

                playerObject = p;
                playerObject.canMove = false;
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        // An exit during a trip keeps the rider, so the ride continues, and an exit by any
        // collider while idle clears it.
        if (goToNextPoint == false)
        {
            playerObject = null;
        }
    }

	public void PlateMoveStart()
	{
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("PlatMove", 1.0f);
		}
	}
	
	public void PlateMoveEnd()
	{
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("PlatMove", 2.0f);
		}

		// The one-second reset runs even without an emitter, because the coroutine checks the
		// emitter again.
		StartCoroutine (SetPlateMoveBack ());
	}

	IEnumerator SetPlateMoveBack()
	{
		yield return new WaitForSeconds(1);
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("PlatMove", 0);
		}
	}

}
