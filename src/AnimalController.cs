/*
 * Drives the parent object from ETCInput axes on each physics step: the vertical axis moves it
 * forward and the horizontal axis turns it, while the Walk or Idle clip is crossfaded by whether
 * either axis is nonzero.
 */
using UnityEngine;
/// <summary>
///Animal(Player) controller file
/// </summary>
public class AnimalController : MonoBehaviour
{
    public float speed;

    public Transform com;
   
   
    Vector3 movement;

    public Animation anim;

    /*
     Physics system in Unity loving the FixedUpdate() called at regular frame.
     */
    void FixedUpdate()
    {
        float h = ETCInput.GetAxis("Horizontal");
        float v = ETCInput.GetAxis("Vertical");


        Move(h, v);
        Animating(h, v);
    }

    void Start()
    {

    }

        



        void Move(float h, float v)
    {
     {
            movement.Set(h, 0, v);
            transform.parent.gameObject.transform.Translate(Vector3.forward * v * Time.deltaTime * speed, Space.Self);

            // Horizontal input is added to the yaw as degrees per physics step, unscaled by time;
            // h of 1 turns 1 degree each step.
            Quaternion turn = Quaternion.Euler(0, transform.parent.gameObject.transform.eulerAngles.y + h, 0);

            transform.parent.gameObject.transform.eulerAngles = turn.eulerAngles;
        }

    }

    void Animating(float h, float v)
    {
        if (Mathf.Abs(ETCInput.GetAxis("Vertical")) != 0 ||
            ETCInput.GetAxis("Horizontal") != 0)
        {
            anim["Walk"].speed = 1.5F;
            anim.CrossFade("Walk");
        }
        else
        {
            anim.CrossFade("Idle");
        }
       

    }
}
