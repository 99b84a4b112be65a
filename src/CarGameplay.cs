using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class CarGameplay : MonoBehaviour 
	{
	public GameObject partical_prefab;
	bool ispartical;
	GameObject particalobject;
    GamePlay player_State;
	
	void Start ()
	{
        player_State = FindObjectOfType(typeof(GamePlay)) as GamePlay;
        ispartical = false;
	}

    bool carActive;
 
    bool carDown;
    void Update () 
	{
		
	
    if (!GamePlay.GameStart)
        return;

        if (transform.eulerAngles.z < -80)
            Debug.Log(transform.eulerAngles.z + " --");

        // eulerAngles.z is reported in 0 to 360, so the earlier check for below -80 never passes;
        // a roll between 80 and 280 degrees means the car is on its side or upside down.
        if(transform.eulerAngles.z >80)
        {
            if (transform.eulerAngles.z < 280)
            {
                // carDown is never reset here, so the roll is logged only once.
                if (!carDown)
                {
                    Debug.Log(transform.eulerAngles.z + " ++");
                    carDown = true;
                }
            }
        }

	
	}

	//this method fails the level when the car falls into water.
	void OnTriggerEnter(Collider collider)
	{
        if (collider.gameObject.tag == "water")
        {

            player_State.levelFailed(); 
        }
	}

	/// <summary>
	/// It will occure when player will collide and it will call other method to do some sound and vibration change.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
        if (GamePlay.GameStart && collision.gameObject.tag == "collision")
        {
            Debug.Log("collision"); 
            // ispartical lets only the first contact spawn an explosion, and it is cleared after
            // the loop, so each new collision can spawn one again.
            foreach (ContactPoint contact in collision.contacts)
            {
                if (!ispartical)
                {
                    particalobject = Instantiate(partical_prefab, contact.point, Quaternion.identity);
                    killSelf(2);
                    ispartical = true;
                }
            }

            Handheld.Vibrate();
           
            StartCoroutine(player_State.collisioneffect());
            ispartical = false; 
        }



        // This check returns at the end of the method, so it has no effect.
        if (collision.gameObject.tag == "ground" && !GamePlay.GameStart)
            return;
        
    }
	/// <summary>
	/// their is some delay while creating partical effect and loosing gameplay.
	/// </summary>
	/// <param name="timeKill">Time kill.</param>
	public void killSelf(float timeKill)
	{
		StartCoroutine(killNow(timeKill));
	}

    /// <returns>The enemy.</returns>
    public IEnumerator Enemy()
    {
        yield return new WaitForSeconds(1f);
        
        yield return new WaitForSeconds(0.5f);
    }

	/// <summary>
	/// After destory aprtical GameObject some time require to complete process.
	/// </summary>
    /// <returns>The now.</returns>
	/// <param name="timeKill">Time kill.</param>
    public IEnumerator killNow(float timeKill)
    {
		GameObject spawn = particalobject;
		yield return new WaitForSeconds(timeKill);
		// Destroys this collision's explosion after the delay; the 0.5 second wait that follows
		// does nothing visible.
		Destroy(spawn);
       
		yield return new WaitForSeconds(0.5f);
    }
}
