/*
 * Drives a two-wheeled vehicle on Unity WheelColliders, for both the player's bike (the object
 * named "Motorcycle") and the AI rider (the object named "Bot"). Start builds one collider per
 * wheel and sets its suspension, mass and friction. FixedUpdate turns steer, accel and brake into
 * lean, gear changes, engine RPM, motor and brake torque, wheel visuals and brake effects. Update
 * writes the AI's steer from a state kept in trigger, xCur and zCur, which OnTriggerEnter sets
 * when the rider enters named trigger volumes; the same handler counts checkpoints and decides
 * finishing or disqualification. Race state lives in static fields shared by every instance.
 */
using UnityEngine;

public class MotorControl : MonoBehaviour
{
    /// <summary>
    /// Per-wheel state built by SetWheelParams: the visual wheel and axle, the generated collider,
    /// the axle's starting local position, the visual spin angle in degrees, the steering limit,
    /// whether the wheel is driven, and the upper clamp for the axle's local y.
    /// </summary>
    class WheelData
    {
        public Transform transform;
        public GameObject WheelObject;
        public WheelCollider col;
        public Transform axle;
        public Vector3 startPos;
        public float rotation;
        public float maxSteer;
        public bool motor;
        public float curY;
    }
    /// <summary>
    /// For the player these are overwritten from input every FixedUpdate. For the bot, Update
    /// writes steer, and FixedUpdate sets accel to 1 while start is true.
    /// </summary>
    public float steer, accel; //-1 to 1
    public bool brake;
    public GameObject ExtraObject;

    public bool showNormalGizmos;
    public GameObject checkForActive;
    public Transform wheelFront, wheelBack;
    public Transform axleFront, axlelBack;
    public Transform bikeSteer;
    public Light[] brakeLights;
    public AudioClip brakeSound;
    public GameObject brakeParticle;
    /// <summary>
    /// One lazily created brake-effect object per wheel index. Only indices 0 and 1 are reached
    /// because wheels has two entries.
    /// </summary>
    GameObject[] Particle = new GameObject[4];
    public AudioSource switchGear;

    public float suspensionDistance = 0.2f;

    public float springs = 1000, dampers = 2;
    public bool AutomaticWheelRadius = true;
    public float wheelRadius = 0.25f;
    public float torque = 100;
    public float brakeTorque = 2000;

    public float wheelWeight = 3;
    public Vector3 shiftCentre = new Vector3(0, -0.25f, 0);
    public float maxSteerAngle = 30;
    public float maxTurn = 1;
    public float shiftDownRPM = 1500;
    public float shiftUpRPM = 2500;
    public float idleRPM = 500;

    /// <summary>
    /// Time.timeSinceLevelLoad value before which ShiftUp and ShiftDown ignore requests. Both
    /// methods share it, so a shift in either direction also blocks the other.
    /// </summary>
    float shiftDelay;

    public float stiffness = 0.1f;
    public float swyStiffness = 0.1f;
    /// <summary>
    /// Gear ratios indexed by currentGear. Index 0 is negative and serves as reverse; its value
    /// also gives the 100 km/h reverse threshold in FixedUpdate (-10 * -10).
    /// </summary>
    public float[] gears = new float[] { -10, 9, 6, 4.5f, 3, 2.5f };
    public bool automatic = true;
    public JWheelDrive wheelDrive;

    AudioSource audioSource;
    [HideInInspector]
    public float motorRPM, speed, steer2;
    [HideInInspector]
    public bool groundHit;

    /// <summary>
    /// Copied from the "Motorcycle" instance at the top of each Update, before speed is recomputed,
    /// so it lags by one frame.
    /// </summary>
    public static float PlayerSpeed;
	/// <summary>
	/// AI steering state. 0 leaves steer alone. 1 and 2 hold the line x = xCur with heading near 0°
	/// and near 180°. 3 and 4 hold z = zCur with heading near 90° and near 270°. 5 to 14 wait for a
	/// heading window, then switch to 1 to 4 with a new target.
	/// </summary>
	public int trigger;

	/// <summary>
	/// Offsets are world-unit distances from the target line at which the near and far heading
	/// limits apply. HeadingTolerance is the dead band in degrees around the target heading when
	/// the rider is within NearOffset of the line.
	/// </summary>
	private const float HeadingTolerance = 4.0f;
	private const float NearAngle = 25.0f;
	private const float FarAngle = 40.0f;
	private const float NearOffset = 7.0f;
	private const float FarOffset = 13.0f;

	private Collider cur;

	/// <summary>
	/// Target line coordinates for the AI states. OnTriggerEnter sets them to the entered trigger's
	/// position, and the Level 3 zones in Update may replace them.
	/// </summary>
	public float xCur, zCur;

	/// <summary>
	/// CheckpointCount goes up each time the player enters a checkpoint cube, and re-entering the
	/// same cube counts again. BotCheckpointPassed becomes 1 on Cube3 or Cube5 and is not reset
	/// here.
	/// </summary>
	public static int CheckpointCount;
	public static int BotCheckpointPassed;

	/// <summary>
	/// RaceFinished and Disqualified are set only by the player crossing Finish. While either is
	/// true, FixedUpdate stops reading player input.
	/// </summary>
	public static bool RaceFinished;
	public static bool start; //для бота, если старт, то мотоциклист может ехать
	public static bool GameActive; //для мотора, если игра начата, то мотоциклист может ехать
	public static bool Disqualified;
	/// <summary>
	/// When true, steering comes from accelerometer x (doubled and clamped to ±1) and the
	/// left/right buttons are ignored.
	/// </summary>
	public static bool UseTiltSteering;

	public Button AccelButton, ReverseButton, LeftButton, RightButton, menu, GoButton;

	/// <summary>
	/// Finishing place, starting at 1. Each qualifying bot that crosses Finish before RaceFinished
	/// is set adds one.
	/// </summary>
	public static int pos = 1;
	public static int access = 1;


    /// <summary>
    /// Creates a child object named "WheelCollider" at the wheel's position with the vehicle's
    /// rotation and puts the real collider on it. Throws if wheel is null; axle is dereferenced
    /// without a check.
    /// </summary>
    WheelData SetWheelParams(Transform wheel, Transform axle, float maxSteer, bool motor,float curY)
    {
        if (wheel == null)
            throw new System.Exception("wheel not connected to script!");

        WheelData w = new WheelData();
        GameObject go = new GameObject("WheelCollider");
        go.transform.parent = transform;
        go.transform.position = wheel.position;
        go.transform.eulerAngles = transform.eulerAngles;
        // The curY argument is replaced here, so the stored clamp is always the axle's local y at
        // setup time.
        curY = axle.localPosition.y;
        // A temporary collider is added to the wheel mesh object only so its radius can be copied.
        // Destroy is deferred to the end of the frame, so the GetComponent calls on the next lines
        // still find it.
        wheel.transform.gameObject.AddComponent<WheelCollider>();
        WheelCollider jwheel = (WheelCollider)go.AddComponent(typeof(WheelCollider));

        jwheel.transform.localScale = wheel.transform.localScale;
        jwheel.radius = wheel.transform.GetComponent<WheelCollider>().radius;
        Destroy(wheel.transform.GetComponent<WheelCollider>());
        jwheel.motorTorque = 0;
        w.transform = wheel;
        w.axle = axle;
		w.curY = curY;
        w.WheelObject = go;
        w.col = jwheel;
        // Rest position of the axle. Its y minus suspensionDistance is where the axle is placed
        // while the wheel is airborne.
        w.startPos = axle.transform.localPosition;
		w.maxSteer = maxSteer;
        w.motor = motor;
        return w;
    }

    void Start()
    {
        // Picks Text.Level from the spawn position. A later matching check overrides an earlier
        // one, and if none match, Text.Level keeps its previous value.
        if (transform.position.z < -20 && transform.position.z > -30)
            Text.Level = 1;
        if (transform.position.x < 742 && transform.position.x > 738)
            Text.Level = 2;
        if (transform.position.z < -40 && transform.position.z > -50)
            Text.Level = 3;

        // Order matters: index 0 is the front wheel, which steers and feeds bikeSteer; index 1 is
        // the rear, the only wheel braked by brake alone.
        wheels = new WheelData[2];

        // JWheelDrive.All drives both wheels; Front and Back drive one each.
        bool wheelMotor = wheelDrive == JWheelDrive.Front || wheelDrive == JWheelDrive.All;
        bool axleMotor = wheelDrive == JWheelDrive.Back || wheelDrive == JWheelDrive.All;

        wheels[0] = SetWheelParams(wheelFront, axleFront, maxSteerAngle, wheelMotor,axleFront.localPosition.y);
        wheels[1] = SetWheelParams(wheelBack, axlelBack, 0, axleMotor, axlelBack.localPosition.y);


        foreach (WheelData w in wheels)
        {
            WheelCollider j = w.col;
            j.suspensionDistance = suspensionDistance;
            // JointSpring and WheelFrictionCurve are structs, so each one is copied, edited and
            // assigned back; editing the property in place would have no effect.
            JointSpring spring = j.suspensionSpring;
            spring.spring = springs;
            spring.damper = dampers;
            j.suspensionSpring = spring;

            // With AutomaticWheelRadius on, the radius copied from the temporary mesh collider is
            // kept.
            if (!AutomaticWheelRadius)
                j.radius = wheelRadius;

            j.mass = wheelWeight;

            WheelFrictionCurve w1 = j.forwardFriction;
            w1.asymptoteValue = 5000;
            w1.extremumSlip = 2;
            w1.asymptoteSlip = 20;
            w1.stiffness = stiffness;
            j.forwardFriction = w1;
            w1 = j.sidewaysFriction;
            w1.asymptoteValue = 7500;
            w1.asymptoteSlip = 2;
            w1.stiffness = swyStiffness;
            j.sidewaysFriction = w1;

        }
        // Optional looping engine sound. FixedUpdate checks for null before using it.
        audioSource = (AudioSource)GetComponent(typeof(AudioSource));
        if (audioSource == null)
            Debug.Log("No audio source, add one to the motor with looping engine noise (but can be turned off");

    }

    void Update()
    {
        if (gameObject.name == "Motorcycle")
        {
            PlayerSpeed = speed;
        }
        // The steering states run for any instance while GameActive. For the player, FixedUpdate
        // overwrites steer from input whenever input is being read.
        if (GameActive == true)
        {
            // After the finish, the player's accel is forced to 0 every frame; FixedUpdate no
            // longer reads input then, so it stays 0.
            if (RaceFinished == true && name == "Motorcycle")
                accel = 0;

            // Example with xCur 159: at x 140 (below 159-13), a heading of 30 (under 40) gives
            // steer 1 and a heading of 100 gives -1. Within 7 units of the line, 200 gives 1, 10
            // gives -1, and 2 or 358 gives 0.
            if (trigger == 1) {
				// Level 3 zones replace xCur every frame by position, overriding the value set by
				// the trigger cube.
				if (Text.Level == 3){
					if (gameObject.transform.position.x < 220) {
						xCur = 159;
						if (gameObject.transform.position.z < -70 && gameObject.transform.position.z > -120) {
							if (gameObject.transform.position.x < 160) {
								xCur = 146;
							}
							if (gameObject.transform.position.x >= 160) {
								xCur = 174;
							}
						}
					}
				}
				if (gameObject.transform.position.x < (xCur - NearOffset)) {
					if (gameObject.transform.position.x < (xCur - FarOffset)) {
                        if (gameObject.transform.eulerAngles.y < FarAngle || gameObject.transform.eulerAngles.y > (180 + FarAngle)) { steer = 1;}
                        else {steer = -1;}
					} else {
                        if (gameObject.transform.eulerAngles.y < NearAngle || gameObject.transform.eulerAngles.y > (180 + NearAngle)) {steer = 1;}
                        else {steer = -1;}
					}
				}	else {
					if (gameObject.transform.position.x > (xCur + NearOffset)) {
						if (gameObject.transform.position.x > (xCur + FarOffset)) {
							if (gameObject.transform.eulerAngles.y < (180 - FarAngle) || gameObject.transform.eulerAngles.y > (360 - FarAngle)) {steer = -1;}
							else {steer = 1;}
						} else {
							if (gameObject.transform.eulerAngles.y < (180 - NearAngle) || gameObject.transform.eulerAngles.y > (360 - NearAngle)) {steer = -1;}
							else {steer = 1;}
						}
					} else {
                        // Dead band: headings in 180–356 steer 1, 4–180 steer -1, and within 4° of
                        // 0 steering stops.
                        if (gameObject.transform.eulerAngles.y < (360 - HeadingTolerance) && gameObject.transform.eulerAngles.y > 180) {steer = 1;}
                        else if (gameObject.transform.eulerAngles.y > HeadingTolerance && gameObject.transform.eulerAngles.y < 180) {steer = -1;}
						else {steer = 0;}
					}
				}
			}

			// Mirror of state 1 along z. Within 7 units of zCur, headings below 86 or above 270
			// steer 1, 94–270 steer -1, and 86–94 give 0.
			if (trigger == 3) {
                // Unlike the zones below, this override applies on every level.
                if (gameObject.transform.position.z > 180 && gameObject.transform.position.x > 290) {zCur = 113;}
                if (Text.Level == 3) {
					if (gameObject.transform.position.z < -200) {
						zCur = -235;
						if (gameObject.transform.position.x < 700 && gameObject.transform.position.x > 640 && gameObject.transform.position.z < -235) {zCur = -255;}
						if (gameObject.transform.position.x < 700 && gameObject.transform.position.x > 640 && gameObject.transform.position.z >= -235) {zCur = -215;}
					}
                }
				// Example with zCur 113 at z 102 (between 100 and 106, the near zone): a heading
				// of 60 (under 65) gives steer 1 and a heading of 120 gives -1.
				if (gameObject.transform.position.z < (zCur - NearOffset)) {
					if (gameObject.transform.position.z < (zCur - FarOffset)) {
                        if (gameObject.transform.eulerAngles.y < (90 - FarAngle) || gameObject.transform.eulerAngles.y > (270 - FarAngle)) { steer = 1;}
                        else {steer = -1;}
					} else {
                        if (gameObject.transform.eulerAngles.y < (90 - NearAngle) || gameObject.transform.eulerAngles.y > (270 - NearAngle)) {steer = 1;}
                        else {steer = -1;}
					}
				}	else {
					if (gameObject.transform.position.z > (zCur + NearOffset)) {
						if (gameObject.transform.position.z > (zCur + FarOffset)) {
							if (gameObject.transform.eulerAngles.y < (90 + FarAngle) || gameObject.transform.eulerAngles.y > (270 + FarAngle)) {steer = 1;}
							else {steer = -1;}
						} else {
							if (gameObject.transform.eulerAngles.y < (90 + NearAngle) || gameObject.transform.eulerAngles.y > (270 + NearAngle)) {steer = 1;}
							else {steer = -1;}
						}
					} else {
                        if (gameObject.transform.eulerAngles.y < (90 - HeadingTolerance) || gameObject.transform.eulerAngles.y > 270) {steer = 1;}
                        else if (gameObject.transform.eulerAngles.y > (90 + HeadingTolerance) && gameObject.transform.eulerAngles.y < 270) {steer = -1;}
						else {steer = 0;}
					}
				}
			}

			// Uses fixed angle literals instead of the constants. Near the line, headings below
			// 175 steer 1, above 183 steer -1, and 175–183 give 0.
			if (trigger == 2) {
				if (Text.Level == 3) {
					if (gameObject.transform.position.x < 420) {
						xCur = 384;
						if (gameObject.transform.position.z < -100 && gameObject.transform.position.z > -150) {xCur = 370;}
						if (gameObject.transform.position.z < -150 && gameObject.transform.position.z > -200) {xCur = 398;}
					}
				}
				if (gameObject.transform.position.x < (xCur - NearOffset)) {
					if (gameObject.transform.position.x < (xCur - FarOffset)) {
                        if (gameObject.transform.eulerAngles.y < 139 || gameObject.transform.eulerAngles.y > 319) { steer = 1;}
                        else {steer = -1;}
					} else {
                        if (gameObject.transform.eulerAngles.y < 154 || gameObject.transform.eulerAngles.y > 334) {steer = 1;}
                        else {steer = -1;}
					}
				}	else {
					if (gameObject.transform.position.x > (xCur + NearOffset)) {
						if (gameObject.transform.position.x > (xCur + FarOffset)) {
							if (gameObject.transform.eulerAngles.y < FarAngle || gameObject.transform.eulerAngles.y > 219) {steer = -1;}
							else {steer = 1;}
						} else {
							if (gameObject.transform.eulerAngles.y < NearAngle || gameObject.transform.eulerAngles.y > 204) {steer = -1;}
							else {steer = 1;}
						}
					} else {
                        if (gameObject.transform.eulerAngles.y < 175) { steer = 1; }
                        else if (gameObject.transform.eulerAngles.y > 183) {steer = -1;}
						else {steer = 0;}
					}
				}
			}

			// Near the line, headings 90–266 steer 1, above 274 or below 90 steer -1, and 266–274
			// give 0.
			if (trigger == 4) {
                if (Text.Level == 3){
                    if (gameObject.transform.position.z < 0 && gameObject.transform.position.z > -60) {
                        zCur = -34;
                        if (gameObject.transform.position.x > 600 && gameObject.transform.position.x < 660 && gameObject.transform.position.z > -34) { zCur = -14; }
                        if (gameObject.transform.position.x > 600 && gameObject.transform.position.x < 660 && gameObject.transform.position.z <= -34) { zCur = -54; }
					}
                    if (gameObject.transform.position.z > 300) {
                        zCur = 321;
                        if (gameObject.transform.position.x < 700 && gameObject.transform.position.x > 650 && gameObject.transform.position.z > 316) { zCur = 330; }
                        if (gameObject.transform.position.x < 700 && gameObject.transform.position.x > 650 && gameObject.transform.position.z <= 316) { zCur = 302; }
                    }
				}


				if (gameObject.transform.position.z < (zCur - NearOffset)) {
					if (gameObject.transform.position.z < (zCur - FarOffset)) {
						if (gameObject.transform.eulerAngles.y < (90 + FarAngle) || gameObject.transform.eulerAngles.y > (270 + FarAngle)) {steer = -1;}
						else {steer = 1;}
					} else {
						if (gameObject.transform.eulerAngles.y < (90 + NearAngle) || gameObject.transform.eulerAngles.y > (270 + NearAngle)) {steer = -1;}
						else {steer = 1;}
					}
				}	else {
					if (gameObject.transform.position.z > (zCur + NearOffset)) {
						if (gameObject.transform.position.z > (zCur + FarOffset)) {
							if (gameObject.transform.eulerAngles.y < (90 - FarAngle) || gameObject.transform.eulerAngles.y > (270 - FarAngle)) {steer = -1;}
							else {steer = 1;}
						} else {
							if (gameObject.transform.eulerAngles.y < (90 - NearAngle) || gameObject.transform.eulerAngles.y > (270 - NearAngle)) {steer = -1;}
							else {steer = 1;}
						}
					} else {
                        if (gameObject.transform.eulerAngles.y < (270 - HeadingTolerance) && gameObject.transform.eulerAngles.y > 90) {steer = 1;}
                        else if (gameObject.transform.eulerAngles.y > (270 + HeadingTolerance) || gameObject.transform.eulerAngles.y < 90) { steer = -1; }
						else {steer = 0;}
					}
				}
			}

			// States 5 to 14 only wait until the heading is within 25° of a fixed direction, then
			// hand off to a tracking state with a fixed target. Example: a heading of 160 here
			// switches to state 3 with zCur 177.
			if (trigger == 5) {
				if (gameObject.transform.eulerAngles.y > (180 - 25) && gameObject.transform.eulerAngles.y < (180 + 25)) {
					trigger = 3;
					zCur = 177;
				}
			}

			if (trigger == 6) {
				if (gameObject.transform.eulerAngles.y > (270 - 25) && gameObject.transform.eulerAngles.y < (270 + 25)) {
					trigger = 3;
					zCur = 113;
				}
			}

            if (trigger == 7) {
				if (gameObject.transform.eulerAngles.y > (270 - 25) && gameObject.transform.eulerAngles.y < (270 + 25)) {
					trigger = 1;
					xCur = 921;
				}
			}

			if (trigger == 8) {
				if (gameObject.transform.eulerAngles.y > (90 - 25) && gameObject.transform.eulerAngles.y < (90 + 25)) {
					trigger = 4;
					zCur = 320;
				}
			}

			if (trigger == 9) {
				// The window straddles 0/360, so the two bounds are joined with || instead of &&.
				if (gameObject.transform.eulerAngles.y > (360 - 25) || gameObject.transform.eulerAngles.y < (0 + 25)) {
					trigger = 3;
					zCur = -237;
				}
			}

			if (trigger == 10) {
				if (gameObject.transform.eulerAngles.y > (270 - 25) && gameObject.transform.eulerAngles.y < (270 + 25)) {
					trigger = 1;
					xCur = 920.5f;
				}
			}

			if (trigger == 11) {
				if (gameObject.transform.eulerAngles.y > (270 - 25) && gameObject.transform.eulerAngles.y < (270 + 25)) {
					trigger = 4;
					zCur = -33;
				}
			}

			if (trigger == 12) {
				if (gameObject.transform.eulerAngles.y > (90 - 25) && gameObject.transform.eulerAngles.y < (90 + 25)) {
					trigger = 2;
					xCur = 384;
				}
			}

			if (trigger == 13) {
				if (gameObject.transform.eulerAngles.y > (360 - 25) || gameObject.transform.eulerAngles.y < (0 + 25)) {
					trigger = 4;
					zCur = -237;
				}
			}

			if (trigger == 14) {
				if (gameObject.transform.eulerAngles.y > (90 - 25) && gameObject.transform.eulerAngles.y < (90 + 25)) {
					trigger = 1;
					xCur = 159;
				}
			}
			speed = rigidbody.velocity.magnitude * 3.6f;
			// Manual shifting works even when automatic is on, and the two compete for the same
			// shiftDelay.
			if (Input.GetKeyDown("page up"))
				ShiftUp();
			if (Input.GetKeyDown("page down"))
				ShiftDown();
		}
    }

    /// <summary>
    /// Does nothing during the lockout or in the top gear. An upshift locks shifting for 1 s, a
    /// downshift for 0.1 s. switchGear must be assigned, and its sound restarts only if it is not
    /// already playing.
    /// </summary>
    public void ShiftUp()
    {
        float timeNow = Time.timeSinceLevelLoad;
        if (timeNow < shiftDelay)
            return;
        if (currentGear < gears.Length - 1)
        {
            if (!switchGear.isPlaying)
            {
                switchGear.audio.Play();
            }
            currentGear++;
            shiftDelay = timeNow + 1.0f;
        }
    }

    /// <summary>
    /// Stops at gear 0, so repeated downshifts end in reverse.
    /// </summary>
    public void ShiftDown()
    {
        float timeNow = Time.timeSinceLevelLoad;
        if (timeNow < shiftDelay)
            return;
        if (currentGear > 0)
        {
            if (!switchGear.isPlaying)
            {
                switchGear.audio.Play();
            }
            currentGear--;
            shiftDelay = timeNow + 0.1f;
        }
    }

    /// <summary>
    /// Torque multiplier for motorRPM in 250-RPM bins; 22 entries cover 0–5500. Example: 1800 RPM
    /// gives index 7 and factor 1.0.
    /// </summary>
    float[] efficiencyTable = new float[] { 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 1.0f, 1.0f, 0.95f, 0.8f, 0.7f, 0.6f, 0.5f, 0.45f, 0.4f, 0.36f, 0.33f, 0.3f, 0.2f, 0.1f, 0.05f };

    float efficiencyTableStep = 250.0f;

    [HideInInspector]
    public int currentGear = 1;

    float wantedRPM = 0.0f;

    /// <summary>
    /// Runs for player and bot alike; only the input block depends on the object name.
    /// </summary>
    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        // The centre of mass is applied before this step changes shiftCentre.z below, so those
        // changes take effect on the next step.
        rigidbody.centerOfMass = shiftCentre;

        if (name == "Bot" && start == true)
        {
            accel = 1;
        }
        if (name == "Motorcycle")
        {
            // Input is read only while the race is running, the player is not disqualified, this
            // object is active, and checkForActive is absent or active. Otherwise steer, accel and
            // brake keep their last values.
            if (RaceFinished == false && Disqualified == false && this.active)
            {
                if (checkForActive == null || checkForActive.active)
                {
                    if (UseTiltSteering == true)
                    {
                        steer = Mathf.Clamp(Input.acceleration.x * 2, -1, 1);
                    }
                    else
                    {
                        steer = Input.GetAxis("Horizontal");
                    }
                    accel = Input.GetAxis("Vertical");
                    brake = Input.GetButton("Jump");

                    // The buttons override the axes. Reverse is checked after Accel, so it wins
                    // when both are held.
                    if (UseTiltSteering == false)
                    {
                        if (LeftButton.IsPressed()) { steer = -1; }
                        if (RightButton.IsPressed()) { steer = 1; }
                    }
                    if (AccelButton.IsPressed()) { accel = 1; }
                    if (ReverseButton.IsPressed()) { accel = -1; }
                    // Until start is set, the player is held with the brake.
                    if (!start)
                    {
                        brake = true;
                    }
                }

            }

        }

        foreach(Light l in brakeLights)
        {
            // The lights ease 10% per step toward intensity 8 while braking, reversing or below 1
            // km/h, and toward 0 otherwise.
            if (brake || accel < 0 || speed < 1)
            l.intensity = Mathf.Lerp(l.intensity, 8, 0.1f);
            else l.intensity = Mathf.Lerp(l.intensity, 0, 0.1f);
        }

        // Inside FixedUpdate Time.deltaTime equals the fixed step, so with a 0.02 s step steer2
        // moves 20% of the way per step.
        steer2 = Mathf.LerpAngle(steer2, steer*maxSteerAngle, Time.deltaTime * 10);

        // Reads the front collider's steerAngle from the previous step, because steerAngle is set
        // later in this method.
        if (bikeSteer)
            bikeSteer.localEulerAngles = new Vector3(-26.5f, wheels[0].col.steerAngle, 0);

        Vector3 era = transform.eulerAngles;
        // Lean grows with speed up to 100 km/h. Example: steer2 30, maxTurn 1 and speed 50 give a
        // target roll of -15°.
        era.z = Mathf.LerpAngle(era.z, -steer2 * maxTurn * Mathf.Clamp(speed / 100.0f, 0, 1), 0.1f);

        transform.eulerAngles = era;

        // In first gear, throttling backward below 1 km/h drops into reverse; in reverse,
        // throttling forward below 5 km/h returns to first. Otherwise the gear goes up above
        // shiftUpRPM under throttle without brake, and down below shiftDownRPM, but never below
        // first.
        if (automatic && currentGear == 1 && accel < 0)
        {
            //if switching reverse on
            if (speed < 1)
            {
                ShiftDown();
            }
        }
        else if (automatic && currentGear == 0 && accel > 0)
        {
            //switching forward on
            if (speed < 5)
            {
                ShiftUp();
            }
        }
        else if (automatic && motorRPM > shiftUpRPM && accel > 0 && !brake)
            ShiftUp();
        else if (automatic && motorRPM < shiftDownRPM && currentGear > 1)
            ShiftDown();
        // In reverse below 100 km/h the sign of accel is flipped, so reverse throttle counts as
        // positive for wantedRPM and skips the braking branch below.
        if (currentGear == 0)
        {
            shiftCentre.z = -accel / 5;
            if (speed < gears[0] * -10)
                accel = -accel;
        }
        else shiftCentre.z = -(accel / currentGear) / 3.0f;

        // Low-pass toward 5500 * accel, moving 10% per step. With accel 1 it approaches 5500; with
        // accel 0 it decays by 10% per step.
        wantedRPM = (5500.0f) * accel * 0.1f + wantedRPM * 0.9f;

        // rpm sums the driven wheels' rpm and nonLocked counts them. particleCo is the wheel index
        // into Particle.
        float rpm = 0;
        int nonLocked = 0;
        bool wheelMode = false;
        int particleCo = 0;

        foreach (WheelData w in wheels)
        {
            WheelCollider c = w.col;

            if (w.motor)
            {
                // Brake in first gear feeds accel * idleRPM instead of the wheel's rpm, so
                // motorRPM can rise while the bike is held still.
                if (brake && currentGear == 1)
                {
                    rpm += accel * idleRPM;

                    if (rpm > 1)
                        shiftCentre.z = Mathf.PingPong(Time.time * (accel * 10), 1) - 0.5f;//shigle things up a little!
                    else
                        shiftCentre.z = 0;
                }
                else
                    rpm += c.rpm;
                nonLocked++;
            }


            // accel < 0 brakes both wheels, while brake alone brakes only wheels[1]. Setting
            // wantedRPM to 0 makes the torque loop below cut drive on any spinning wheel.
            if (brake || accel < 0)//if brake or going in reverse
            {
                if (accel < 0 || (brake == true && w == wheels[1]))//only brake rear wheels
                {
                    // brakeForce eases toward 10 or 5. Values above 3 enable the rear-wheel skid
                    // effects further down.
                    if (brake == true && accel > 0)
                        brakeForce = Mathf.Lerp(brakeForce, 10, accel * dt);
                    else { brakeForce = Mathf.Lerp(brakeForce, 5, 0.2f * dt); }
                    wantedRPM = 0;
                    c.brakeTorque = brakeTorque;

                    // curRotation is a single field shared by both wheels, holding the angle saved
                    // from the last wheel processed while not braking.
                    w.rotation = curRotation;//prevents burnouts while reversing

                }
            }
            else
            {
                // Coasting with no throttle applies a drag torque of 200; any throttle leaves only
                // 1.
                if (accel == 0)
                    c.brakeTorque = 200;
                else c.brakeTorque = 1;
                if (speed > 1)
                {
                    // Lerping toward 1, 3 or 0 cannot lift brakeForce above 3 from below, so
                    // coasting alone never starts skid effects; it only lets a braking value
                    // decay.
                    if (speed > 20)
                        brakeForce = Mathf.Lerp(brakeForce, 1, 0.01f);
                    else brakeForce = Mathf.Lerp(brakeForce, 3, 0.01f);
                }
                else brakeForce = Mathf.Lerp(brakeForce, 0, 0.01f);

                curRotation = w.rotation;
            }

            // Visual spin in degrees: rpm * 360 / 60 per second times dt, wrapped to 0–360.
            // Example: 60 rpm with a 0.02 s step adds 7.2°.
            w.rotation = Mathf.Repeat(w.rotation + dt * (c.rpm) * 360 / 60, 360);



            w.transform.localRotation = Quaternion.Euler(w.rotation, 0, 0);

            Vector3 lp = w.axle.localPosition;
            WheelHit hit;
            if (c.GetGroundHit(out hit))
            {

                if (brakeParticle)
                {
                    // Created on a wheel's first ground contact, parented to the vehicle, with an
                    // AudioSource playing brakeSound.
                    if (Particle[particleCo] == null)
                    {
                        Particle[particleCo] = Instantiate(brakeParticle, w.transform.position, Quaternion.identity) as GameObject;
                        Particle[particleCo].name = "WheelParticle";
                        Particle[particleCo].transform.parent = transform;
                        Particle[particleCo].AddComponent<AudioSource>().clip = brakeSound;

                    }
                    ParticleEmitter emitter = Particle[particleCo].GetComponent<ParticleEmitter>();
                    // Effects emit only above 10 km/h in a forward gear, and only on the rear
                    // wheel unless reversing. Volume reaches full at 25 km/h; otherwise it fades
                    // 10% per step.
                    if ((brake || brakeForce > 3 || accel < 0))
                    {
                        if (speed > 10 && currentGear > 0)
                        {
                            if (accel < 0 || ((brake == true || brakeForce > 3) && w == wheels[1]))//only brake rear wheels
                            {
                                if (!Particle[particleCo].audio.isPlaying)
                                    Particle[particleCo].audio.Play();
                                emitter.emit = true;
                                Particle[particleCo].audio.volume = Mathf.Clamp(speed / 25, 0, 1);
                            }
                        }
                        else
                        {
                            emitter.emit = false;
                            Particle[particleCo].audio.volume = Mathf.Lerp(Particle[particleCo].audio.volume, 0, 0.1f);
                        }
                    }
                    else
                    {
                        emitter.emit = false;
                        Particle[particleCo].audio.volume = Mathf.Lerp(Particle[particleCo].audio.volume, 0, 0.1f);
                    }
                }

                // Moves the axle so the wheel's bottom sits on the contact point. It subtracts the
                // wheel centre's height above the hit minus the radius, with up divided by
                // lossyScale.x to convert to local units.
                lp.y -= (Vector3.Dot(w.transform.position - hit.point, Vector3.up / transform.lossyScale.x) - c.radius);

                // The axle never rises above its height at setup.
                lp.y = Mathf.Clamp(lp.y, -10, w.curY);

                wheelMode = wheelMode || w.motor;


                // Both values are overwritten for each wheel, so after the loop they reflect
                // wheels[1] only.
                rigidbody.angularDrag = 10;
                groundHit = true;
            }
            else
            {
                groundHit = false;
                rigidbody.angularDrag = 0;
                if (Particle[particleCo] != null)
                {
                    ParticleEmitter emitter = Particle[particleCo].GetComponent<ParticleEmitter>();
                    emitter.emit = false;
                }

                // An airborne wheel hangs at full suspension extension.
                lp.y = w.startPos.y - suspensionDistance;
            }
            // Advances for every wheel, airborne or not, so each wheel keeps its own effect slot.
            particleCo ++;
            w.axle.localPosition = lp;
        }


        // Averages rpm when both wheels are driven.
        if (nonLocked > 1)
            rpm /= nonLocked;

        // Low-pass: 5% of the new value per step. Example: wheel rpm 200 in gear 1 (ratio 9) gives
        // 1800, so from 0 motorRPM rises to 90 after one step. Readings above 5500 are set back to
        // 5200.
        motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm * gears[currentGear]);
        if (motorRPM > 5500)
            motorRPM = 5200;

        int efficiencyIndex = (int)(motorRPM / efficiencyTableStep);
        if (efficiencyIndex >= efficiencyTable.Length)
            efficiencyIndex = efficiencyTable.Length - 1;

        if (efficiencyIndex < 0)
            efficiencyIndex = 0;

        // The sign follows the gear, so reverse gives negative torque. Example: 100 * 9 * 1.0 =
        // 900 in first gear at 1800 RPM.
        float driveTorque = (torque * gears[currentGear]) * efficiencyTable[efficiencyIndex];

        foreach (WheelData w in wheels)
        {

            WheelCollider c = w.col;
            if (w.motor)
            {
                // Drive is cut while the wheel already spins faster than wantedRPM. Otherwise
                // torque moves 10% toward driveTorque and is left unchanged while braking.
                if (Mathf.Abs(c.rpm) > Mathf.Abs(wantedRPM))
                {
                    c.motorTorque = 0;
                }
                else
                {
                    if (!brake)
                        c.motorTorque = c.motorTorque * 0.9f + driveTorque * 0.1f;
                }
            }


            // While braking, steering eases 10% per step toward full lock. Otherwise lock shrinks
            // with speed. Example: 90 km/h at scale 1 with maxSteerAngle 30 gives divisor 3, so
            // the front wheel turns at most 10°.
            if (brake)
                c.steerAngle = Mathf.Lerp(c.steerAngle, steer * w.maxSteer, 0.1f);
            else
            {
                float steerDivisor = Mathf.Clamp(speed / transform.lossyScale.x / maxSteerAngle, 1, maxSteerAngle);
                c.steerAngle = steer * (w.maxSteer / steerDivisor);
            }


        }

        if (audioSource != null)
        {
            // Pitch rises from 1 at idleRPM. Example: motorRPM 2500 with idle 500 and shiftUpRPM
            // 2500 gives pitch 2. Volume rises 0.02 per step up to 1.
            audioSource.pitch = Mathf.Clamp(1 + (motorRPM - idleRPM) / (shiftUpRPM - idleRPM), 1, 10);
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 1, 0.02f);
        }
    }

    float curRotation;
    float brakeForce;

    WheelData[] wheels;

    /// <summary>
    /// Finish rules for the player on Level 1: 10 or more checkpoints finish the race, 1–9
    /// disqualify, and 0 does nothing. On other levels, 12 or more finish, 4–11 disqualify, and 0–3
    /// do nothing.
    /// </summary>
    void OnTriggerEnter(Collider myTrigger)
    {
		//Фініш
		if (myTrigger.gameObject.name == "Finish") {
			if (name == "Motorcycle") {
				if (Text.Level == 1) {
					if (CheckpointCount >= 10) {
						RaceFinished = true;
					} else if (CheckpointCount > 0) {
						Disqualified = true;
					}
				} else if (CheckpointCount >= 12) {
					RaceFinished = true;
				} else if (CheckpointCount > 3) {
					Disqualified = true;
				}
			}
			// Bots only count once BotCheckpointPassed has been set by Cube3 or Cube5. Each bot
			// crossing before RaceFinished increments pos.
			if (name == "Bot" && BotCheckpointPassed == 1) {
				if (!RaceFinished) {
					pos++;
				}
				accel = 0;
			}
		}
		// Every trigger, Finish included, first retargets xCur and zCur to its own position before
		// the name-specific handling below.
		cur = myTrigger;
		xCur = cur.transform.position.x;
		zCur = cur.transform.position.z;

		// These cubes are reset to state 0, but the later blocks reassign all of them except
		// Cube16, which is the only one left at 0.
		if (myTrigger.gameObject.name == "Cube1" || myTrigger.gameObject.name == "Cube3" || myTrigger.gameObject.name == "Cube6"
            || myTrigger.gameObject.name == "Cube9" || myTrigger.gameObject.name == "Cube12" || myTrigger.gameObject.name == "Cube14"
            || myTrigger.gameObject.name == "Cube16" || myTrigger.gameObject.name == "Cube18" || myTrigger.gameObject.name == "Cube20"
            || myTrigger.gameObject.name == "Cube22" || myTrigger.gameObject.name == "Cube24" || myTrigger.gameObject.name == "Cube26"
            || myTrigger.gameObject.name == "Cube28") {
			trigger = 0;
		}
		if (myTrigger.gameObject.name == "Cube0") {
			trigger = 1;
		}
		// Ten cubes increment CheckpointCount, only for the player: 1, 12, 14, 16, 18, 20, 22, 24,
		// 26 and 28.
		if (myTrigger.gameObject.name == "Cube1") {
			steer = 1;
			trigger = 5;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
		}
		if (myTrigger.gameObject.name == "Cube2") {
			trigger = 3;

		}
		// Cube3 and Cube5 set the shared BotCheckpointPassed flag for any instance that enters
		// them, the player included.
		if (myTrigger.gameObject.name == "Cube3") {
			steer = 1;
			BotCheckpointPassed = 1;
			trigger = 6;
		}
		if (myTrigger.gameObject.name == "Cube4") {
			steer = -1;
			trigger = 6;
		}
		if (myTrigger.gameObject.name == "Cube5") {
			trigger = 3;
			BotCheckpointPassed = 1;
		}
		if (myTrigger.gameObject.name == "Cube6") {
			steer = 1;
			trigger = 6;
		}
		if (myTrigger.gameObject.name == "Cube7") {
			steer = -1;
			trigger = 6;
		}
		if (myTrigger.gameObject.name == "Cube8") {
			trigger = 3;
		}
		if (myTrigger.gameObject.name == "Cube9") {
			steer = -1;
			trigger = 6;
		}
		if (myTrigger.gameObject.name == "Cube10") {
			steer = 1;
			trigger = 6;
		}
		if (myTrigger.gameObject.name == "Cube11") {
			trigger = 3;
		}
		if (myTrigger.gameObject.name == "Cube12") {
			steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 7;
		}
		if (myTrigger.gameObject.name == "Cube13") {
			trigger = 1;
		}
		if (myTrigger.gameObject.name == "Cube14") {
            steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 8;
		}
		if (myTrigger.gameObject.name == "Cube15") {
			trigger = 4;
		}
		if (myTrigger.gameObject.name == "Cube16") {
			steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
		}
		if (myTrigger.gameObject.name == "Cube17") {
			trigger = 2;
		}
		if (myTrigger.gameObject.name == "Cube18") {
			steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 9;
		}
		if (myTrigger.gameObject.name == "Cube19") {
			trigger = 3;
		}
		if (myTrigger.gameObject.name == "Cube20") {
			steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 10;
		}
		if (myTrigger.gameObject.name == "Cube21") {
			trigger = 1;
		}
		if (myTrigger.gameObject.name == "Cube22") {
			steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 11;
		}
		if (myTrigger.gameObject.name == "Cube23") {
			trigger = 4;
		}
		if (myTrigger.gameObject.name == "Cube24") {
			steer = -1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 12;
		}
		if (myTrigger.gameObject.name == "Cube25") {
			trigger = 2;
		}
		if (myTrigger.gameObject.name == "Cube26") {
			steer = 1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 13;
		}
		if (myTrigger.gameObject.name == "Cube27") {
			trigger = 4;
		}
		if (myTrigger.gameObject.name == "Cube28") {
			steer = 1;
            if (name == "Motorcycle") {
                CheckpointCount++;
            }
			trigger = 14;
		}
		if (myTrigger.gameObject.name == "Cube29") {
			trigger = 1;
		}
    }

    /// <summary>
    /// Draws only in the editor when not playing and showNormalGizmos is on: a translucent box for
    /// the body and a sphere at the centre of mass. shiftCentre is divided by lossyScale.x because
    /// the gizmo matrix already includes the scale.
    /// </summary>
    void OnDrawGizmos()
    {
        if (showNormalGizmos == false || Application.isPlaying)
            return;

        Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.matrix = m;
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(Vector3.zero, new Vector3(0.5f, 1, 2.5f));
        Gizmos.DrawSphere(shiftCentre / transform.lossyScale.x, 0.2f);
    }


}
