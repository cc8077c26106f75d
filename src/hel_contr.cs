/*
 * Drives a two-dimensional ragdoll rider on a physics bike from keyboard keys or cross-platform
 * input buttons. Start builds a name-to-spring-joint lookup, sets the frame's centre of mass,
 * copies the motors of two hinges, records the default anchors of the torso's two spring joints
 * and binds key names for the chosen player. Update turns input into six key flags, or clears them
 * while play is blocked. FixedUpdate reads those shared flags to lean the torso by sliding spring
 * anchors, spin the frame's hinge motor, drive or lock the rear wheel, mix audio and pose the
 * limbs once join.upal is set. GB.Gaz can overwrite Up_key and Down_key inside FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Anima2D;
using UnityStandardAssets.CrossPlatformInput;



public class hel_contr : MonoBehaviour

{	
    /// <summary>
    /// Engine pitch multiplier: 1 normally, 2 from the first braking step until the brake key is
    /// released.
    /// </summary>
    int gas_pitch_mul = 1;
	public int Player;

	public int inv;

	public GameObject bone;

	public float JUMP;
	public float speed;
	public Vector2 centram;
	public float SpeedPed;	
	    /// <summary>
	    /// Object names that AddObj resolves; their order sets the order of the joint array, and
	    /// FixedUpdate later looks the joints up by these same names.
	    /// </summary>
	    private string[] add_physic = new string[] 
		{ "head", 
		  "tors_a",
		  "arm_r_a", "arm_r_b", "arm_r_c", "arm_l_a", "arm_l_b", "arm_l_c", 
		  "leg_r_a", "leg_r_b", "leg_r_c", "leg_l_a", "leg_l_b", "leg_l_c" };



	/// <summary>
	/// Editor action that rebuilds joint with one slot per name, in order, holding the first
	/// SpringJoint2D on the active scene object with that name, so each name must match exactly one
	/// such object.
	/// </summary>
	[ContextMenu("Добавить объекты :)")]
	void AddObj()
	{
		joint = new SpringJoint2D[add_physic.Length];

		for (int i = 0; i < add_physic.Length; i++)
		{
			GameObject ob = GameObject.Find(add_physic[i]);
			joint[i] = ob.GetComponent<SpringJoint2D>();
		}
	}

	/// <summary>
	/// Both values are overwritten on every physics step by the rear-wheel speed table, so
	/// inspector values do not persist.
	/// </summary>
	public float speedcol;
	public float speedmax;
	public GameObject zve;
	public GameObject coleso_zad;
	public GameObject coleso_per;
	public GameObject hand_r;
	public GameObject hand_l;
	public GameObject[] anim_joint;
	public GameObject hag;
	public float speedhag;
	public Vector2 pod;
	public AudioSource gas_audio;
	public AudioSource stop_audio;
	public AudioSource wind_audio;
	public AudioSource standart_audio;

	//Обращение к скрипту управления компонентами
	private SpringJoint2D[] sj;
	/// <summary>
	/// Filled in Start, keyed by each joint's object name; Add throws on a repeated name, and the
	/// pose code's indexer throws if any add_physic name is missing.
	/// </summary>
	Dictionary<string, SpringJoint2D> j = new Dictionary<string, SpringJoint2D>();

	public GameObject arm_ra;
	public GameObject arm_la;
	public GameObject leg_ra;
	public GameObject leg_la;
	public GameObject tors_a;
	public GameObject rama;
	public GameObject com;
	public float torq;
	public float ramanacl;
	public float rama_nacl_max; //максимальный крен
	public float rama_sdvig; //смещение центра масс
	                         //прыжок
	public float jump;
	//переменные для доворота туловища

	public float speed_naklon;
	public float speed_naklon_hel;
	private float sila_jmp = 8;
	/// <summary>
	/// Travel limits: the left anchor slides left only while its x is at or above sj_l_new.x, the
	/// right anchor slides right only while its x is at or below sj_r_new.x.
	/// </summary>
	public Vector2 sj_l_new;
	public Vector2 sj_r_new;
	/// <summary>
	/// Captured in Start; the anchors slide back toward these when their lean keys are released.
	/// </summary>
	private Vector2 sj_l_def;
	private Vector2 sj_r_def;
	public Vector2 sj2jimp;
	public Vector2 spring_new;	

	string left_b;
	string right_b;
	string up_b;
	string down_b;
	string jump_b;
	string shift_b;
	/// <summary>
	/// Written in Update and read in FixedUpdate; while GB.Gaz is nonzero Update leaves them
	/// untouched, so values forced in FixedUpdate carry over.
	/// </summary>
	bool Left_key;
	bool Right_key;
	bool Up_key;
	bool Down_key;
	bool Jump_key;
	bool Shift_key;




	public GameObject VehControlAdd;
	public GameObject HelControlAdd;


	HingeJoint2D hinge;
	JointMotor2D motor;
	HingeJoint2D wheel_hinge;
	JointMotor2D wheel_motor;
	public SpringJoint2D[] joint;


	bool jump_beg = false;

	/// <summary>
	/// Pedal motor speed; keeps its last value once the rear wheel spins faster than SpeedPed.
	/// </summary>
	float vr_ped;
	/// <summary>
	/// Latch so braking audio is set up only on the first step of each brake press.
	/// </summary>
	int stop_sound_set = 0;

	public AudioClip[] blood_audio;
	public AudioClip[] hit_bmx_audio;
	public AudioClip[] bmx_wheel_audio;
	public GameObject centr;

	// Use this for initialization
	void Start()
	{

		// Each entry of joint must be assigned and have a distinct object name.
		foreach (SpringJoint2D sj in joint)
		{


			j.Add(sj.name, sj);
		}


		rama.GetComponent<Rigidbody2D>().centerOfMass = centram;
		// Copies the frame's centre of mass into com's local position.
		com.transform.localPosition = new Vector3(rama.GetComponent<Rigidbody2D>().centerOfMass.x, rama.GetComponent<Rigidbody2D>().centerOfMass.y, 0);

		hinge = zve.GetComponent<HingeJoint2D>();
		// JointMotor2D is a struct, so motor and wheel_motor are copies; changes only take effect
		// when assigned back to the hinge.
		motor = hinge.motor;

		wheel_hinge = coleso_zad.GetComponent<HingeJoint2D>();
		wheel_motor = wheel_hinge.motor;

		// sj[0] is treated as the left lean spring and sj[1] as the right, by component order; at
		// least two are needed.
		sj = tors_a.GetComponents<SpringJoint2D>();



		if (GB.sound_off == 0)
		{
			gas_audio.Play();
			wind_audio.Play();
		}
		sj_l_def = sj[0].connectedAnchor;
		sj_r_def = sj[1].connectedAnchor;


		// Player 1 uses the arrow keys and space, player 2 uses WASD and right shift; any other
		// value leaves the names null.
		if (Player == 1)
		{

			left_b = "left";
			right_b = "right";
			up_b = "up";
			down_b = "down";
			jump_b = "space";
			shift_b = "left shift";
		}

		if (Player == 2)
		{
			left_b = "a";
			right_b = "d";
			up_b = "w";
			down_b = "s";
			jump_b = "right shift";
			shift_b = "left shift";
		}

		// Marks each bound virtual button released so none starts out pressed.
		CrossPlatformInputManager.SetButtonUp(left_b);
		CrossPlatformInputManager.SetButtonUp(right_b);
		CrossPlatformInputManager.SetButtonUp(up_b);
		CrossPlatformInputManager.SetButtonUp(down_b);
		CrossPlatformInputManager.SetButtonUp(jump_b);
		CrossPlatformInputManager.SetButtonUp(shift_b);
	}

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so this picks among the first six blood
	/// clips; the BMX hit sound uses the first five, the wheel sound the first six at volume 0.4.
	/// </summary>
	public void blood_sound()
	{
		if (GB.sound_off == 0)
		{ standart_audio.PlayOneShot(blood_audio[UnityEngine.Random.Range(0, 6)], 1); }
	}

	public void hit_bmx_sound()
	{

		if (GB.sound_off == 0)
		{ standart_audio.PlayOneShot(hit_bmx_audio[UnityEngine.Random.Range(0, 5)], 1); }
	}

	public void hit_wheel_sound()
	{

		if (GB.sound_off == 0)
		{ standart_audio.PlayOneShot(bmx_wheel_audio[UnityEngine.Random.Range(0, 6)], .4f); }
	}

	/// <summary>
	/// Lets the frame rotate freely; nothing in this class sets freezeRotation back to true.
	/// </summary>
	public void Jumpsbr()
	{
		rama.GetComponent<Rigidbody2D>().freezeRotation = false;
	}


	/// <summary>
	/// Jumps only if either wheel's ground flag is set; the single | evaluates both flags. A first
	/// jump also unpauses the game.
	/// </summary>
	public void JumpF()
	{


		// при нажатии кнопки прыжка вверх
		if (colliss_jump.isGrounded | colliss_jump_zad.isGrounded_zad)
		{
			if (!GB.pause_start)
			{
				Time.timeScale = 1;
				GB.pause_start = true;
			}


			// Force at the body's own position adds no torque; in the default Force mode it lasts
			// a single step, so jump must be large.
			rama.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(0, jump), rama.transform.position);
		}
	}
	bool torm_raz = false;
	float torm_rot;

	bool torm_raz_per = false;
	float torm_rot_per;


	float sila_rot = 0;


	// Update is called once per frame
	void Update()


	{
		// Swaps which control panel is active; FixedUpdate repeats the swap every physics step.
		if (join.upal) {
			// убираем элементы управления оджо (у другого игрока)
			VehControlAdd.SetActive(false);
			// добавляем элементы управления игроку на экране
			HelControlAdd.SetActive(true);

		}

		// если персонаж мертв, то блокируем управление
		if (GB.dead == true | GameUI.MenuOpen | FinishCollision.fin)
		{
			Left_key = false;
			Right_key = false;
			Up_key = false;
			Down_key = false;
			Jump_key = false;
			Shift_key = false;

		}
		else if (GB.Gaz == 0)
			{


				
				Left_key = Input.GetKey(left_b) | CrossPlatformInputManager.GetButton(left_b);
				Right_key = Input.GetKey(right_b) | CrossPlatformInputManager.GetButton(right_b);
				Up_key = Input.GetKey(up_b) | CrossPlatformInputManager.GetButton(up_b);
				Down_key = Input.GetKey(down_b) | CrossPlatformInputManager.GetButton(down_b);
				Jump_key = Input.GetKey(jump_b) | CrossPlatformInputManager.GetButton(jump_b);
				Shift_key = Input.GetKey(shift_b) | CrossPlatformInputManager.GetButton(shift_b);
		}

		// | binds tighter than &&, so this reads as not yet started and any key held; the first
		// key press unpauses.
		if (!GB.pause_start && Left_key | Right_key | Up_key | Down_key | Jump_key | Shift_key)
		{
			Time.timeScale = 1;
			GB.pause_start = true;
		}
	}

	void FixedUpdate() {
		// Always true, so every == raz below is just a truth test.
		bool raz = true;

		// если управление переходит к чуваку на экране, то пропустить управление оджо
		if (join.upal)
		{
			hand_r.GetComponent<SpriteMeshAnimation>().frame = 0;
			hand_l.GetComponent<SpriteMeshAnimation>().frame = 0;

			// убираем управление оджо
			VehControlAdd.SetActive(false);
			// включаем применение сил для персонажа на велосипеде
			HelControlAdd.SetActive(true);
		
		}

			float wheel_speed = coleso_zad.GetComponent<Rigidbody2D>().velocity.magnitude;
			float tors_speed = tors_a.GetComponent<Rigidbody2D>().velocity.magnitude;


		
			// Wind volume is speed to the fifth power times 1e-7: torso speed 10 gives 0.01, speed
			// 20 gives 0.32 with pitch 1.02.
			wind_audio.volume = Mathf.Pow(tors_speed, 5) * .0001f / 1000;
			wind_audio.pitch = .7f + wind_audio.volume;


		// звук гонки мотоцикла
			if (colission.isColl == 1 | colission_zad.isColl == 1)
			{

				gas_audio.volume = wheel_speed / 20;
				gas_audio.pitch = (1.0f + (gas_audio.volume)) * .5f*gas_pitch_mul;
			}
			else
			{

				gas_audio.pitch = 0;
				gas_audio.volume = 0;
			}


			// выключение звука при GameOver
			if(Time.timeScale == 0) {
				wind_audio.volume = 0;
			}
		

		// Left lean: the left anchor moves by (-speed_naklon, -speed_naklon/2) per step until past
		// sj_l_new.x, overshooting by at most one step.
		if (Left_key & !join.upal & Time.timeScale > 0 & !GB.dead)
		{
			// управление смещением соединения указанного объекта с привязкой ВЕРХНЕЙ ЧАСТИ ТУЛОВИЩА М-ЦА
			if (sj[0].connectedAnchor.x >= sj_l_new.x)
			{
				sj[0].connectedAnchor -= new Vector2(speed_naklon, speed_naklon * .5f);
			}

			// вращение рамы 
			JointMotor2D mot = rama.GetComponent<HingeJoint2D>().motor;
				mot.motorSpeed = -(ramanacl + sila_rot);
				rama.GetComponent<HingeJoint2D>().motor = mot;
				rama.GetComponent<HingeJoint2D>().useMotor = true;
			
			// sila_rot ramps the frame motor by 1 per step up to rama_nacl_max: with ramanacl 50
			// and a cap of 30, motor speed goes -50, -51, and so on, holding at -80.
			sila_rot ++ ;
			if(sila_rot > rama_nacl_max) {
			sila_rot = rama_nacl_max; 
			} 

				//смещение центра масс 
				rama.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-rama_sdvig, 0), rama.transform.position);

		}
		//---------------------------------------------------------------------------

		if (Right_key & !join.upal & Time.timeScale > 0 & !GB.dead)
		{

			if (sj[1].connectedAnchor.x <= sj_r_new.x)
			{
				sj[1].connectedAnchor += new Vector2(speed_naklon, -speed_naklon * .5f);
			}

			
			JointMotor2D mot = rama.GetComponent<HingeJoint2D>().motor;
				mot.motorSpeed = ramanacl + sila_rot;
				rama.GetComponent<HingeJoint2D>().motor = mot;
				rama.GetComponent<HingeJoint2D>().useMotor = true;
			
			
			sila_rot ++ ;
			if(sila_rot > rama_nacl_max) {
			sila_rot = rama_nacl_max; 
			} 

				rama.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(rama_sdvig, 0), rama.transform.position);



		}

		//---------------------------------------------------------------------------

		if (!Right_key & !Left_key & !join.upal & Time.timeScale > 0 & !GB.dead)
		{
				JointMotor2D mot = rama.GetComponent<HingeJoint2D>().motor;
				mot.motorSpeed = 0;
				rama.GetComponent<HingeJoint2D>().motor = mot;
				rama.GetComponent<HingeJoint2D>().useMotor = false;
				sila_rot = 0;
		}
		// -------------------------------------


		if (Jump_key & !join.upal & Time.timeScale > 0 & !GB.dead)
		{
			if (sj[1].connectedAnchor.x <= sj_r_new.x)
			{
				sj[1].connectedAnchor += new Vector2(speed_naklon, -speed_naklon * .5f);
			}
			if (sj[0].connectedAnchor.x >= sj_l_new.x)
			{
				sj[0].connectedAnchor -= new Vector2(speed_naklon, speed_naklon * .5f);
			}


		}

		// Returns the left anchor toward its default by one step per tick once neither Left nor
		// Jump is held, stopping within one step past the default; this and the next block also
		// run after GB.dead.
		if (!Left_key & !Jump_key & !join.upal)
		{

			if (sj[0].connectedAnchor.x <= sj_l_def.x)
			{
				sj[0].connectedAnchor += new Vector2(speed_naklon, speed_naklon * .5f);
			}
		}

		if (!Right_key & !Jump_key & !join.upal)
		{

			if (sj[1].connectedAnchor.x >= sj_r_def.x)
			{
				sj[1].connectedAnchor -= new Vector2(speed_naklon, -speed_naklon * .5f);
			}
		}


		// Gear table on rear-wheel spin, where forward spin is negative: above 300 up to 600 gives
		// cap 600 and step 200, above 600 up to 1200 gives 1200/150, above 1200 up to 1800 gives
		// 1600/100, and anything else, including exactly 600 or 1200 and spins above 1800, gives
		// 300/250. For example, spin -900 gives cap 1200 and step 150.
		if (-coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > 300 & -coleso_zad.GetComponent<Rigidbody2D>().angularVelocity < 600)
		{
			speedmax = 600;
			speedcol = 200;
		}
		else
		{
			speedmax = 300;
			speedcol = 250;
		}
		if (-coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > 600 & -coleso_zad.GetComponent<Rigidbody2D>().angularVelocity < 1200)
		{
			speedmax = 1200;
			speedcol = 150;
		}
		if (-coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > 1200 & -coleso_zad.GetComponent<Rigidbody2D>().angularVelocity < 1800)
		{
			speedmax = 1600;
			speedcol = 100;
		}


		// GB.Gaz above 1 forces throttle and unpauses; the cap becomes 300 + Gaz * 10, so Gaz 5
		// gives 350, replacing the gear table. Gaz equal to 1 forces the brake.
		if (GB.Gaz > 1)
		{
			Up_key = true;
			Time.timeScale = 1;
			GB.pause_start = true;
			speedmax = 300 + GB.Gaz * 10;
			speedcol = 200;
			Down_key = false;


		}
		if (GB.Gaz == 1)
		{
			Down_key = true;
		}



		// Pedal hinge speed follows the wheel: spin -400 with speed 4 gives 100.
		if (Up_key & Time.timeScale > 0 & !join.upal & !GB.dead)
		{
			if (Mathf.Abs(coleso_zad.GetComponent<Rigidbody2D>().angularVelocity) < SpeedPed)
			{
				vr_ped = Mathf.Abs(coleso_zad.GetComponent<Rigidbody2D>().angularVelocity / speed);

			}
			motor.motorSpeed = vr_ped;
			hinge.motor = motor;
		}

		// Each step subtracts speedcol while spin is above -speedmax. From -100 at step 250 it
		// becomes -350, then in the next band -550, then -700, so it can pass the cap by one step.
		if (Up_key & coleso_zad.GetComponent<Rigidbody2D>().angularVelocity > -speedmax & Time.timeScale > 0 & !join.upal & !GB.dead & wheel_hinge != null)
		{

			coleso_zad.GetComponent<Rigidbody2D>().angularVelocity -= speedcol;
		}

		// Braking zeroes the rear wheel's spin and holds it at the angle captured on the first
		// braking step; when GB.PLAYER is 0 the front wheel is locked the same way.
		if (Down_key & Time.timeScale > 0 & !join.upal & !GB.dead & wheel_hinge != null)
		{

			if (GB.PLAYER == 0)
			{


				coleso_per.GetComponent<Rigidbody2D>().angularVelocity = 0;
				if (!torm_raz_per)
				{
					torm_rot_per = coleso_per.transform.localEulerAngles.z;
					torm_raz_per = true;
				}

				coleso_per.GetComponent<Rigidbody2D>().MoveRotation(torm_rot_per);
			}

			coleso_zad.GetComponent<Rigidbody2D>().angularVelocity = 0;
			if (!torm_raz)
			{
				torm_rot = coleso_zad.transform.localEulerAngles.z;
				torm_raz = true;
			}

			coleso_zad.GetComponent<Rigidbody2D>().MoveRotation(torm_rot);

			// Sets brake audio once per press, with pitch from the engine volume, and doubles the
			// engine pitch multiplier.
			if (stop_sound_set == 0 && GB.sound_off == 0) { stop_audio.volume = wheel_speed / 20; stop_audio.pitch = (1.0f + (gas_audio.volume)) * .5f; stop_sound_set = 1; gas_pitch_mul = 2; }
		}

		// Releasing the brake clears both angle latches, so the next press captures fresh angles,
		// and turns the rear wheel's hinge motor off.
		if (!Down_key & Time.timeScale > 0 & !join.upal & wheel_hinge != null)
		{
			stop_sound_set = 0;
			gas_pitch_mul = 1;
			coleso_zad.GetComponent<Rigidbody2D>().AddTorque(0);
			wheel_hinge.motor = wheel_motor;
			wheel_hinge.useMotor = false;
			torm_raz = false;
			torm_raz_per = false;
		}
		// Without throttle, the pedal motor slows by 70 per step and is clamped at 0: 100 becomes
		// 30, then 0.
		if (!Up_key & motor.motorSpeed > 0 & Time.timeScale > 0)
		{
			motor.motorSpeed -= 70;
			hinge.motor = motor;
			if (motor.motorSpeed < 0)
			{
				motor.motorSpeed = 0;
				hinge.motor = motor;
			}
		}
				// анимация рук для персонажа на экране
		if (Left_key && join.upal == raz && !GB.dead)
		{
			JointAngleLimits2D limits = tors_a.GetComponent<HingeJoint2D>().limits;
			limits.min = -5;
			limits.max = 5;
			if (arm_ra.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_r_a"])
				{
					j["arm_r_a"].connectedAnchor = new Vector2(3.539f, 0.8415f);
					j["arm_r_a"].enabled = true;
				}
				if (j["arm_r_b"])
				{
					j["arm_r_b"].connectedAnchor = new Vector2(2.316f, 2.9286f);
					j["arm_r_b"].enabled = true;
				}
			}
			if (arm_la.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_l_a"])
				{
					j["arm_l_a"].connectedAnchor = new Vector2(3.539f, 0.8415f);
					j["arm_l_a"].enabled = true;
				}
				if (j["arm_l_b"])
				{
					j["arm_l_b"].connectedAnchor = new Vector2(2.316f, 2.9286f);
					j["arm_l_b"].enabled = true;
				}
			}

			tors_a.GetComponent<HingeJoint2D>().limits = limits;
			if (leg_ra.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{

				if (j["leg_r_a"])
				{
					j["leg_r_a"].connectedAnchor = new Vector2(-2.328f, -0.24f);
					j["leg_r_a"].enabled = true;
				}
				if (j["leg_r_b"])
				{
					j["leg_r_b"].connectedAnchor = new Vector2(-1.82f, 2.776f);
					j["leg_r_b"].enabled = true;
				}
			}
			if (leg_la.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{

				if (j["leg_l_a"])
				{
					j["leg_l_a"].connectedAnchor = new Vector2(-2.328f, -0.24f);
					j["leg_l_a"].enabled = true;
				}
				if (j["leg_l_b"])
				{
					j["leg_l_b"].connectedAnchor = new Vector2(-1.82f, 2.776f);
					j["leg_l_b"].enabled = true;
				}
			}
		}

		//анимация рук при движении вправо
		if (Right_key && join.upal == raz && !GB.dead)
		{
			if (arm_ra.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_r_a"])
				{
					j["arm_r_a"].connectedAnchor = new Vector2(1.611f, -1.7141f);
					j["arm_r_a"].enabled = true;
				}
				if (j["arm_r_b"])
				{
					j["arm_r_b"].connectedAnchor = new Vector2(1.7568f, -3.856f);
					j["arm_r_b"].enabled = true;
				}
				if (j["arm_r_c"])
				{
					j["arm_r_c"].connectedAnchor = new Vector2(1.7568f, -3.856f);
					j["arm_r_c"].enabled = true;
				}
			}
			if (arm_la.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_l_a"])
				{
					j["arm_l_a"].connectedAnchor = new Vector2(1.611f, -1.7141f);
					j["arm_l_a"].enabled = true;
				}
				if (j["arm_l_b"])
				{
					j["arm_l_b"].connectedAnchor = new Vector2(1.7568f, -3.856f);
					j["arm_l_b"].enabled = true;
				}
				if (j["arm_l_c"])
				{
					j["arm_l_c"].connectedAnchor = new Vector2(1.7568f, -3.856f);
					j["arm_l_c"].enabled = true;
				}
			}
			if (leg_ra.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{
				if (j["leg_r_a"])
				{
					j["leg_r_a"].connectedAnchor = new Vector2(-2.3282f, -0.24047f);
					j["leg_r_a"].enabled = true;
				}
				if (j["leg_r_b"])
				{
					j["leg_r_b"].connectedAnchor = new Vector2(-4.5681f, -0.107f);
					j["leg_r_b"].enabled = true;
				}
			}
			if (leg_la.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{
				if (j["leg_l_a"])
				{
					j["leg_l_a"].connectedAnchor = new Vector2(-2.3282f, -0.24047f);
					j["leg_l_a"].enabled = true;
				}
				if (j["leg_l_b"])
				{
					j["leg_l_b"].connectedAnchor = new Vector2(-4.5681f, -0.107f);
					j["leg_l_b"].enabled = true;
				}
			}
		}

		//анимация рук при движении вперед
		if (Up_key && join.upal == raz && !GB.dead)
		{
			if (arm_ra.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_r_a"])
				{
					j["arm_r_a"].connectedAnchor = new Vector2(3.74f, -0.4422f);
					j["arm_r_a"].enabled = true;
				}
				if (j["arm_r_b"])
				{
					j["arm_r_b"].connectedAnchor = new Vector2(6.97f, 0.1355f);
					j["arm_r_b"].enabled = true;
				}
			}
			if (arm_la.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_l_a"])
				{
					j["arm_l_a"].connectedAnchor = new Vector2(3.74f, -0.4422f);
					j["arm_l_a"].enabled = true;
				}
				if (j["arm_l_b"])
				{
					j["arm_l_b"].connectedAnchor = new Vector2(6.97f, 0.1355f);
					j["arm_l_b"].enabled = true;
				}
			}
			if (leg_ra.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{
				if (j["leg_r_a"])
				{
					j["leg_r_a"].connectedAnchor = new Vector2(-2.3282f, -0.24047f);
					j["leg_r_a"].enabled = true;
				}
				if (j["leg_r_b"])
				{
					j["leg_r_b"].connectedAnchor = new Vector2(-4.5681f, -0.107f);
					j["leg_r_b"].enabled = true;
				}
			}
			if (leg_la.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{
				if (j["leg_l_a"])
				{
					j["leg_l_a"].connectedAnchor = new Vector2(-2.3282f, -0.24047f);
					j["leg_l_a"].enabled = true;
				}
				if (j["leg_l_b"])
				{
					j["leg_l_b"].connectedAnchor = new Vector2(-4.5681f, -0.107f);
					j["leg_l_b"].enabled = true;
				}
			}
		}

		//анимация рук при движении назад
		if (Down_key && join.upal == raz && !GB.dead)
		{
			if (arm_ra.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_r_a"])
				{
					j["arm_r_a"].connectedAnchor = new Vector2(-0.319851f, -0.2767057f);
					j["arm_r_a"].enabled = true;
				}
				if (j["arm_r_b"])
				{
					j["arm_r_b"].connectedAnchor = new Vector2(4.110022f, -0.8322291f);
					j["arm_r_b"].enabled = true;
				}
			}
			if (arm_la.GetComponent<HingeJoint2D>().enabled)
			{
				if (j["arm_l_a"])
				{
					j["arm_l_a"].connectedAnchor = new Vector2(-0.319851f, -0.2767057f);
					j["arm_l_a"].enabled = true;
				}
				if (j["arm_l_b"])
				{
					j["arm_l_b"].connectedAnchor = new Vector2(4.110022f, -0.8322291f);
					j["arm_l_b"].enabled = true;
				}
			}
			if (leg_ra.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{
				if (j["leg_r_a"])
				{
					j["leg_r_a"].connectedAnchor = new Vector2(-0.1714f, -1.139f);
					j["leg_r_a"].enabled = true;
				}
				if (j["leg_r_b"])
				{
					j["leg_r_b"].connectedAnchor = new Vector2(-1.305f, -2.0276f);
					j["leg_r_b"].enabled = true;
				}
			}
			if (leg_la.GetComponent<HingeJoint2D>().enabled == raz && tors_a.GetComponent<HingeJoint2D>().enabled == raz)
			{
				if (j["leg_l_a"])
				{
					j["leg_l_a"].connectedAnchor = new Vector2(-0.1714f, -1.139f);
					j["leg_l_a"].enabled = true;
				}
				if (j["leg_l_b"])
				{
					j["leg_l_b"].connectedAnchor = new Vector2(-1.305f, -2.0276f);
					j["leg_l_b"].enabled = true;
				}
			}
			JointAngleLimits2D limits = tors_a.GetComponent<HingeJoint2D>().limits;
			limits.min = -5;
			limits.max = 5;
			tors_a.GetComponent<HingeJoint2D>().limits = limits;
		}


		// Hands show frame 1 only while Shift is held, because each physics step first resets them
		// to frame 0 when join.upal is set.
		if (Shift_key == raz && join.upal == raz && !join.tors && !GB.dead)
		{
			hand_r.GetComponent<SpriteMeshAnimation>().frame = 1;
			hand_l.GetComponent<SpriteMeshAnimation>().frame = 1;
		}

		// With no direction key held, whatever join.upal is, the torso may bend from -5 to 50
		// degrees and every limb spring is switched off so the limbs hang free; Jump and Shift do
		// not count.
		if (!Right_key && !Left_key && !Up_key && !Down_key)
		{
			JointAngleLimits2D limits = tors_a.GetComponent<HingeJoint2D>().limits;
			limits.min = -5;
			limits.max = 50;
			tors_a.GetComponent<HingeJoint2D>().limits = limits;

			if (j["arm_r_a"])
			{
				j["arm_r_a"].enabled = false;
			}
			if (j["arm_l_a"])
			{
				j["arm_l_a"].enabled = false;
			}
			if (j["arm_r_b"])
			{
				j["arm_r_b"].enabled = false;
			}
			if (j["arm_l_b"])
			{
				j["arm_l_b"].enabled = false;
			}
			if (j["arm_r_c"])
			{
				j["arm_r_c"].enabled = false;
			}
			if (j["arm_l_c"])
			{
				j["arm_l_c"].enabled = false;
			}
			if (j["leg_r_b"])
			{
				j["leg_r_b"].enabled = false;
			}
			if (j["leg_l_b"])
			{
				j["leg_l_b"].enabled = false;
			}
			if (j["leg_r_a"])
			{
				j["leg_r_a"].enabled = false;
			}
			if (j["leg_l_a"])
			{
				j["leg_l_a"].enabled = false;
			}

		}
	}
}
