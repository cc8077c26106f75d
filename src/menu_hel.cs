/*
 * Awake finds the objects named zve, coleso zad, coleso pered, rama and player, freezes rama's X
 * and Y position and disables player's hel_contr; Update then sets the motor speed of zve's
 * HingeJoint2D to speed and spins both coleso bodies at -400 degrees per second.
 */
using UnityEngine;

public class menu_hel : MonoBehaviour
{
    GameObject zve,coleso_zad,coleso_per,rama,player;
    public float speed=500;
    void Awake()
    {
        zve = GameObject.Find("zve");
        coleso_zad = GameObject.Find("coleso zad");
        coleso_per = GameObject.Find("coleso pered");
        rama = GameObject.Find("rama");
        rama.GetComponent<Rigidbody2D>().constraints=RigidbodyConstraints2D.FreezePositionY|RigidbodyConstraints2D.FreezePositionX;
        player = GameObject.Find("player");
        player.GetComponent<hel_contr>().enabled = false;
            
    }
    // Update is called once per frame
    void Update()
    {
        HingeJoint2D joint = zve.GetComponent<HingeJoint2D>(); // намечаем основной джоинт
        // JointMotor2D is a struct, so the edited copy must be assigned back to joint.motor.
        JointMotor2D motor = joint.motor; // регулировка ускорения колеса
        motor.motorSpeed = speed; // установка ускорения колеса
        joint.motor = motor; 
        coleso_zad.GetComponent<Rigidbody2D>().angularVelocity=-400;
        coleso_per.GetComponent<Rigidbody2D>().angularVelocity=-400;
        
    }
}
