/*
 * Moves a spinning present box down the play area, bouncing between x ±2.3. Each Hit launches it
 * upward and sideways, and once its Hp is spent it explodes on the way down, plays its animator
 * and reports through the Pooling object.
 */
using UnityEngine;
using System;

public class Present_Box : MonoBehaviour {
    public int Hp = 1;
    public float side_speed;
    public float down_speed = -4;
    public float Z_rot = 5;
    public bool Hit_time;
    public Animator anim;
    public PolygonCollider2D col2d;
    public AudioClip touch, explo;
    public AudioSource A_source;


    // Update is called once per frame
    void Update ()
    {
        if (Hit_time == false)
        {
            transform.Translate(new Vector2(side_speed, down_speed) * Time.deltaTime);
        }
        else if (Hit_time == true)
        {
            transform.Translate(new Vector2(side_speed, down_speed) * Time.deltaTime);

            // The explosion waits for down_speed to turn negative after a hit, so the box rises
            // first.
            if (down_speed < 0 && Hp <= 0)
            {
                A_source.clip = explo;
                A_source.Play();
                this.enabled = false;
                anim.enabled = true;
            }

            // After a Hit, down_speed decays by 4 per second back to -4; Hit(true) takes (7 + 4) /
            // 4 = 2.75 s.
            if (down_speed > -4)
            {
                down_speed -= Time.deltaTime * 4;
            }
            else
                Hit_time = false;
        }

        // Rotation is applied per frame, not scaled by deltaTime.
        transform.Rotate(new Vector3(0, 0, Z_rot));

        if (transform.position.x < -2.3f)
        {
            side_speed *= -1;
           
        }
        else if (transform.position.x > 2.3f)
        {
            side_speed *= -1;
        }

        // The collider is off below y -4, so the box cannot be hit while leaving; below -6 it is
        // destroyed.
        if (transform.position.y < -6f)
        {
            Destroy(this.gameObject);
        }
        else if(transform.position.y < -4f)
        {
            col2d.enabled = false;
        }

    }


    void Hit(bool check)
    {
        int rand = UnityEngine.Random.Range(0, 20) % 2;
        A_source.clip = touch;
        A_source.Play();

        if (rand == 0)
        {
            side_speed = 1;
        }
        else
            side_speed = -1;

        if (check)
            down_speed = 7;
        else
            down_speed = 4;

        Hp--;
        Hit_time = true;
    }

    public void anim_Complete()
    {
        GameObject.FindGameObjectWithTag("Pooling").SendMessage("Present_Box", SendMessageOptions.DontRequireReceiver);
        this.gameObject.SetActive(false);
    }
}
