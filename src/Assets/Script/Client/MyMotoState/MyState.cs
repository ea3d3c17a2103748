/*
 * Drives the movement layer of the player moto; each state writes its STATUS to m_eStatus on
 * Enter, where the attack layer reads it. Moving states add frame time into m_nTime and act only
 * once the total reaches 0.006 s, passing it as m_nTimeCount to Forward or LineForward. Create
 * clears speed and pickup effects; Reset returns the moto to m_HitPos and calls ChangeToWalk on
 * its second update. The Line states keep the moto on lanes 3 units apart, within 6 units of
 * m_MotoStarPos.x, steered by m_nLastDir. The jump states raise and lower a height fed to
 * JumpCamera, then switch to m_StateWalk.
 */
using UnityEngine;

namespace MyMotoState
{
    /**
     * 无状态
     */
    public class None : State<MyMoto>
    {
        public None(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.NONE;
        }

        public override void Execute(float nTime)
        {
        }

        public override void Exit()
        {

        }
    }

    /**
     * 创生状态
     */
    public class Create : State<MyMoto>
    {
        public Create(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.CREATE;

            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.01f;

            // Speed and every m_AddSpeed entry are zeroed, and the base add speed is taken from
            // the template, before Speed() is called. The magnet, nitrogen and road speed-up flags
            // are then cleared with their timers at zero, so none is active at the start.
            m_pOwner.m_nCurrentSpeed = 0.0f;
            m_pOwner.m_nMotoBeginAddSpeed = m_pOwner.m_Template.m_nAdd_Speed;
            for(int i = 0; i < m_pOwner.m_AddSpeed.Length; i++)
            {
                m_pOwner.m_AddSpeed[i] = 0;
            }
            m_pOwner.Speed();

            //检查磁力
            m_pOwner.m_bMagnet = false;
            m_pOwner.m_nMagnetTime = 0.0f;

            //检查氮气
            m_pOwner.m_bNitrogenEnable = false;

            //检查道路加速状态
            m_pOwner.m_bAddSpeedArea = false;
            m_pOwner.m_nAddSpeedAreaTime = 0.0f;

        }

        public override void Execute(float nTime)
        {

        }

        public override void Exit()
        {

        }
    }

    /**
     * 复位状态
     */
    public class Reset : State<MyMoto>
    {
        public Reset(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            SoundManger.playAnotherMusic(Comm.SOUND_MOTO, true, 1.0f);
            m_pOwner.m_eStatus = MyMotoState.STATUS.RESET;
            Debug.Log("MyMoto进入复位状态");

            m_nTick = 1;
            m_nTime = 0.0f;
            // With m_nTimeMax at 0, tick 1 completes on the first Execute and tick 2 calls
            // ChangeToWalk on the second, so the moto holds the reset pose for two updates.
            m_nTimeMax = 0.0f;
            // The position comes from m_HitPos, and the turn object and rider take rotations and
            // position saved on the owner.
            m_pOwner.m_Obj.transform.position = m_pOwner.m_HitPos;
            m_pOwner.m_TurnObj.transform.localEulerAngles = m_pOwner.m_TurnObjEulerAngles;
            m_pOwner.m_MotoPlayer.transform.localEulerAngles = m_pOwner.m_MotoPlayerEulerAngles;
            m_pOwner.m_MotoPlayer.transform.localPosition = m_pOwner.m_MotoPlayerPosition;

            if(m_pOwner.m_MotoDriver != null && m_pOwner.m_MotoWeapon2 == null)
            {
                m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
            }
        }

        public override void Execute(float nTime)
        {
            // The camera follows on every update, including the one that switches to Walk.
            m_pOwner.m_Win.m_Scene.FollowCamera();
            if(m_nTick == 1)
            {
                m_nTime += nTime;
                if(m_nTime >= m_nTimeMax)
                {
                    m_nTime = 0.0f;
                    m_nTick = 2;
                }
            }
            else if(m_nTick == 2)
            {
                m_pOwner.ChangeToWalk();
                m_nTick = -1;
            }
        }

        public override void Exit()
        {

        }
    }

    /**
     * 行走状态
     */
    public class Walk : State<MyMoto>
    {
        /// <summary>
        /// Velocity state for SmoothDampAngle while levelling the roll; Enter resets it so damping
        /// starts from rest.
        /// </summary>
        private float m_nVelocity;
		public Walk(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");

            m_pOwner.m_eStatus = MyMotoState.STATUS.WALK;

			m_nTime = 0.0f;
			m_nTimeMax = 0.006f;
			m_nVelocity = 0;
			
			// A leftover roll from a turn starts tick 1, which eases the roll back to zero; tick 2
			// only moves forward.
			if(m_pOwner.m_SubObj.transform.localEulerAngles.z != 0.0f)
			{
				m_nTick = 1;
			}
			else
			{
				m_nTick = 2;
			}
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
			
			m_nTime += nTime;

            if(m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;

                // Forward runs on every step in both ticks with the summed time; with 0.004 s
                // frames it runs every second frame with 0.008 s.
                m_pOwner.Forward(m_nTimeCount);
                if(m_nTick == 1)
                {
                	// DeltaAngle maps the stored 0–360 angle into -180..180, so 359.995 counts as
                	// -0.005 and falls inside the 0.01 degree tolerance; the roll is then set to
                	// exactly zero.
                	if(-0.01f <= Mathf.DeltaAngle(0, m_pOwner.m_SubObj.transform.localEulerAngles.z) && Mathf.DeltaAngle(0, m_pOwner.m_SubObj.transform.localEulerAngles.z) <= 0.01f)
                	{
	                	m_nTick = 2;
                		m_pOwner.m_SubObj.transform.localEulerAngles = Vector3.zero;
                	}
                	else
                	{
                		float angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.eulerAngles.z, 0 , ref m_nVelocity, 0.1f);
						m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, angle);
                	}
                }
				
            }
        }

        public override void Exit()
        {

        }
    }

    /**
     * 左移状态
     */
    public class MoveLeft : State<MyMoto>
    {
        /// <summary>
        /// Turn rate in degrees per second applied to m_Obj's yaw; it starts at MIN_ANGLE for the
        /// current DIR_MODE and grows each step.
        /// </summary>
        private float m_nLeftRotate;
        private float m_nVelocity;

        public MoveLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.MOVE_LEFT;

            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;

            m_nLeftRotate = Comm.MIN_ANGLE[Comm.DIR_MODE];
            m_nVelocity = 0;

			// The turn animation is skipped while a side attack is playing, so the attack
			// animation is not replaced.
			if(m_pOwner.m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_LEFT && m_pOwner.m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_RIGHT)
            {
                m_pOwner.m_MotoDriver.CrossFade("Player1_TurnLeft");
            }
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
			
			m_nTime += nTime;
			if(m_nTime >= m_nTimeMax)
			{
                m_nTimeCount = m_nTime;
				m_nTime = 0.0f;
				float angle = 0.0f;

                    // The rotation uses the rate from the previous step. The rate is then clamped
                    // to MIN..MAX and the current speed times m_nSlow is added after the clamp, so
                    // with MAX at 60 and that product at 5 the stored rate settles at 65.
                    m_pOwner.m_Obj.transform.Rotate(0, -m_nLeftRotate * m_nTimeCount, 0);
                    m_nLeftRotate = Mathf.Clamp(m_nLeftRotate, Comm.MIN_ANGLE[Comm.DIR_MODE], Comm.MAX_ANGLE[Comm.DIR_MODE]) 
                    	+ m_pOwner.m_nCurrentSpeed * m_pOwner.m_nSlow; 
                    // The body roll eases toward 16 degrees for the left lean, against -16 in
                    // MoveRight, with a 0.3 s smoothing time.
                    angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.eulerAngles.z, 16f, ref m_nVelocity, 0.3f);
                    m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, angle);

                m_pOwner.Forward(m_nTimeCount);
            }
        }

        public override void Exit()
        {

        }
    }

    /**
     * 右移状态
     */
    public class MoveRight : State<MyMoto>
    {
        private float m_nRightRotate;
        private float m_nVelocity;
        public MoveRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.MOVE_RIGHT;

            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
            m_nRightRotate = Comm.MIN_ANGLE[Comm.DIR_MODE];
            m_nVelocity = 0;
            
			if(m_pOwner.m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_LEFT && m_pOwner.m_eSecondStatus != MyMotoSecondState.STATUS.ATTACK_RIGHT)
            {
                m_pOwner.m_MotoDriver.CrossFade("Player1_TurnRight");
            }
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

			m_nTime += nTime;
			if(m_nTime >= m_nTimeMax)
			{
                m_nTimeCount = m_nTime;
				m_nTime = 0.0f;
				float angle = 0.0f;

                // Mirror of MoveLeft: a positive yaw step turns right.
                m_pOwner.m_Obj.transform.Rotate(0, m_nRightRotate * m_nTimeCount, 0);
                m_nRightRotate = Mathf.Clamp(m_nRightRotate, Comm.MIN_ANGLE[Comm.DIR_MODE], Comm.MAX_ANGLE[Comm.DIR_MODE]) 
                	+ m_pOwner.m_nCurrentSpeed * m_pOwner.m_nSlow;
                angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.eulerAngles.z, -16f, ref m_nVelocity, 0.3f);
                m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, angle);
				

                m_pOwner.Forward(m_nTimeCount);
            }
        }

        public override void Exit()
        {

        }
    }

    /**
    * 直道行走状态
    */
    public class LineWalk : State<MyMoto>
    {
        /// <summary>
        /// Velocity state for easing the body yaw back to 0.
        /// </summary>
        private float yVelocity;
        /// <summary>
        /// Local x of the lane the moto settles into, chosen once in Enter.
        /// </summary>
        private float m_nTargetX;
        private float m_nSmooth = 0.1f;
        public LineWalk(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.LINE_WALK;
            Debug.Log("进入直道行走状态: " + m_pOwner.ToString());
			if(m_pOwner.m_MotoDriver != null && m_pOwner.m_MotoWeapon2 == null)
			{
				m_pOwner.m_MotoDriver.CrossFade("Player1_Ride");
			}
			

            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
            
            //检查当前位置
			float offsetX = m_pOwner.m_Obj.transform.localPosition.x - m_pOwner.m_MotoStarPos.x;
			// C#'s % keeps the sign of offsetX, so a negative offset gives a negative remainder;
			// both signs are handled below.
			float remainder = offsetX % 3;
			if(remainder != 0)
			{
				// m_nLastDir 0 picks the next lane toward smaller x and 1 the next toward larger
				// x. With offsetX 4 (remainder 1), 0 gives 3 and 1 gives 6. With offsetX -4
				// (remainder -1), 0 gives -6 and 1 gives -3.
				if(m_pOwner.m_nLastDir == 0)
				{
					if(remainder > 0)
					{
						m_nTargetX = offsetX - remainder;
						Debug.Log("fuck4");
					}
					else
					{
						m_nTargetX = offsetX - (3 + remainder);
						Debug.Log("fuck3");
					}
				}
				else if(m_pOwner.m_nLastDir == 1)
				{
					if(remainder > 0)
					{
						m_nTargetX = offsetX + (3 - remainder);
						Debug.Log("fuck2");
					}
					else
					{
						m_nTargetX = offsetX - remainder;
						Debug.Log("fuck1");
					}
				}
				// The lane was computed relative to the start x, so the start x is added back.
				m_nTargetX += m_pOwner.m_MotoStarPos.x;
			}
			else
			{
				m_nTargetX = m_pOwner.m_Obj.transform.localPosition.x;
			}
			
			// The target is clamped to start x ± 6, leaving five lane positions: -6, -3, 0, 3 and
			// 6 relative to the start.
			if(m_nTargetX > 6f + m_pOwner.m_MotoStarPos.x)
			{
				m_nTargetX = 6f + m_pOwner.m_MotoStarPos.x;
			}
			else if(m_nTargetX < -6f + m_pOwner.m_MotoStarPos.x)
			{
				m_nTargetX = -6f +  m_pOwner.m_MotoStarPos.x;
			}
			Debug.LogWarning(m_nTargetX);
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
 			
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;

                //       	1.控制移动
				//			保证运动单一方向
       			//			位置回正
				m_pOwner.LineForward(m_nTimeCount, 0, true);
            }
            //      2.控制朝向
			float angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.localEulerAngles.y, 0, ref yVelocity, m_nSmooth);
			// This yaw easing runs on every frame, not only on the 0.006 s steps.
			m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, angle, 0);
            
            //      3.控制位置
            if(Mathf.Abs(m_pOwner.m_Obj.transform.localPosition.x - m_nTargetX) <= 0.3f)
            {
            	// Within 0.3 units of the target, x is set to the target and m_nLastDir to 3,
            	// which matches neither slide branch, so sideways movement stops.
            	m_pOwner.m_Obj.transform.localPosition = new Vector3(m_nTargetX, m_pOwner.m_Obj.transform.localPosition.y, 
            		m_pOwner.m_Obj.transform.localPosition.z);
            	
            	m_pOwner.m_nLastDir = 3;
            }
			else if(m_pOwner.m_nLastDir == 0)
			{
				// Outside that window the moto slides toward the target by nTime × speed × 0.23
				// per frame; a 0.02 s frame at speed 20 moves 0.092 units.
				m_pOwner.m_Obj.transform.localPosition -= new Vector3(nTime*m_pOwner.m_nCurrentSpeed*0.230f, 0f, 0);
			}
			else if(m_pOwner.m_nLastDir == 1)
			{
				m_pOwner.m_Obj.transform.localPosition += new Vector3(nTime*m_pOwner.m_nCurrentSpeed*0.230f, 0f, 0);
			}
        }

        public override void Exit()
        {

        }
    }
    
    /**
    * 直道左移状态
    */
    public class LineMoveLeft : State<MyMoto>
    {
        /// <summary>
        /// Velocity state for easing the body yaw toward -15 degrees.
        /// </summary>
        private float m_nVelocity;
        float changeTime = 0;
        
        private float m_nSmooth = 0.1f;

        public LineMoveLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.LINE_MOVE_LEFT;
			Debug.Log("进入直道左移状态: " + m_pOwner.ToString());
			
            m_nTick = 1;

            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;

            m_nVelocity = 0;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();
			changeTime += nTime;

            // m_nTick is never changed here, so the state keeps sliding until something else
            // changes the state.
            if (m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTimeCount = m_nTime;
					m_nTime = 0.0f;
                	
                	//      2.控制朝向
                	float angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.localEulerAngles.y, -15f, ref m_nVelocity, m_nSmooth);
	                m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, angle, 0);
				
					//      3.控制位置
					if(m_pOwner.m_Obj.transform.localPosition.x > -6f + m_pOwner.m_MotoStarPos.x)
					{
						// The slide uses the frame time nTime, while LineForward gets the summed
						// m_nTimeCount.
						m_pOwner.m_Obj.transform.localPosition -= new Vector3(nTime*m_pOwner.m_nCurrentSpeed*0.230f, 0f, 0);
					}
					  
					// After the slide, x is clamped to start x - 6, the leftmost lane.
					if(m_pOwner.m_Obj.transform.localPosition.x < -6f + m_pOwner.m_MotoStarPos.x)
					{
						m_pOwner.m_Obj.transform.localPosition = new Vector3(-6f + m_pOwner.m_MotoStarPos.x, m_pOwner.m_Obj.transform.localPosition.y, m_pOwner.m_Obj.transform.localPosition.z);
					}

	                //       	1.控制移动
					//			保证运动单一方向
	       			//			位置回正
					m_pOwner.LineForward(m_nTimeCount, 0, true);
				}
            }
        }

        public override void Exit()
        {

        }
    }
    
    /**
    * 直道右移状态
    */
    public class LineMoveRight : State<MyMoto>
    {
        private float m_nVelocity;
        float changeTime = 0;
        
        private float m_nSmooth = 0.1f;
        
        public LineMoveRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.LINE_MOVE_RIGHT;
			Debug.Log("进入直道右移状态: " + m_pOwner.ToString());

            m_nTick = 1;

            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;

            m_nVelocity = 0;
            
            changeTime = 0;
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.FollowCamera();

			changeTime += nTime;

            if (m_nTick == 1)
			{
				m_nTime += nTime;
				if(m_nTime >= m_nTimeMax)
				{
					m_nTimeCount = m_nTime;
					m_nTime = 0.0f;
                	
                	//      2.控制朝向
                	float angle = Mathf.SmoothDampAngle(m_pOwner.m_SubObj.transform.localEulerAngles.y, 15f, ref m_nVelocity, m_nSmooth);
	                m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, angle, 0);
				
					//      3.控制位置
					if(m_pOwner.m_Obj.transform.localPosition.x < 6f + m_pOwner.m_MotoStarPos.x)
					{
						// Mirror of LineMoveLeft: slides toward larger x and is held at start x +
						// 6, the rightmost lane.
						m_pOwner.m_Obj.transform.localPosition += new Vector3(nTime*m_pOwner.m_nCurrentSpeed*0.230f, 0f, 0);
					}
					  
					if(m_pOwner.m_Obj.transform.localPosition.x > 6f + m_pOwner.m_MotoStarPos.x)
					{
						m_pOwner.m_Obj.transform.localPosition = new Vector3(6f + m_pOwner.m_MotoStarPos.x, m_pOwner.m_Obj.transform.localPosition.y, m_pOwner.m_Obj.transform.localPosition.z);
					}

	                //       	1.控制移动
					//			保证运动单一方向
	       			//			位置回正
					m_pOwner.LineForward(m_nTimeCount, 0, true);
				}
            }
        }

        public override void Exit()
        {

        }
    }

    /**
     * 左跳状态
     */
    public class JumpLeft : State<MyMoto>
    {
        /// <summary>
        /// Current jump height, passed to JumpCamera on every frame; 0 on the ground.
        /// </summary>
        private float m_nHeight;
        /// <summary>
        /// Camera field of view captured on Enter and passed along with the height on every frame.
        /// </summary>
        private float m_nFieldOfView;
        public JumpLeft(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.JUMP_LEFT;
            Debug.Log("进入跳状态: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
            m_nHeight = 0.0f;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            // The body rotation is zeroed before the jump, so no lean or yaw from the previous
            // state carries into it.
            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0,0,0);
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.JumpCamera(m_nHeight, m_nFieldOfView);
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;
                if(m_nTick == 1)
                {
                    // Rising at 2.5 × 1.8 = 4.5 units per second, the height reaches 2.5 after
                    // about 0.56 s and can overshoot by up to one step.
                    m_nHeight += m_nTimeCount * 2.5f * 1.8f;
                    if (m_nHeight >= 2.5f)
                    {
                        m_nTick = 2;
                    }
                }
                else if(m_nTick == 2)
                {
                    // Falling at 5 units per second takes about 0.5 s from 2.5. At or below zero
                    // the state switches to m_StateWalk and returns before Forward, so that last
                    // step does not move the moto.
                    m_nHeight -= m_nTimeCount * 2.5f * 2.0f;
                    if (m_nHeight <= 0.0f)
                    {
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }
                m_pOwner.Forward(m_nTimeCount);
            }
        }

        public override void Exit()
        {

        }
    }

    /**
     * 右跳状态
     */
    public class JumpRight : State<MyMoto>
    {
        private float m_nHeight;
        private float m_nFieldOfView;
        public JumpRight(MyMoto owner)
        {
            m_pOwner = owner;
        }

        public override void Enter()
        {
            m_pOwner.m_eStatus = MyMotoState.STATUS.JUMP_RIGHT;
            Debug.Log("进入右跳状态: " + m_pOwner.ToString());
            m_nTick = 1;
            m_nTime = 0.0f;
            m_nTimeMax = 0.006f;
            m_nHeight = 0.0f;
            m_nFieldOfView = m_pOwner.m_Win.m_Client.m_Camera.fieldOfView;
            m_pOwner.m_SubObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public override void Execute(float nTime)
        {
            m_pOwner.m_Win.m_Scene.JumpCamera(m_nHeight, m_nFieldOfView);
            m_nTime += nTime;
            if (m_nTime >= m_nTimeMax)
            {
                m_nTimeCount = m_nTime;
                m_nTime = 0.0f;
                if(m_nTick == 1)
                {
                    // Same timing as JumpLeft; only the status and the log text differ.
                    m_nHeight += m_nTimeCount * 2.5f * 1.8f;
                    if (m_nHeight >= 2.5f)
                    {
                        m_nTick = 2;
                    }
                }
                else if(m_nTick == 2)
                {
                    m_nHeight -= m_nTimeCount * 2.5f * 2.0f;
                    if (m_nHeight <= 0.0f)
                    {
                        m_pOwner.m_StateMachine.ChangeState(m_pOwner.m_StateWalk);
                        m_nTick = -1;
                        return;
                    }
                }
                m_pOwner.Forward(m_nTimeCount);
            }
        }

        public override void Exit()
        {

        }
    }
}
