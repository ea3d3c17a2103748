/*
 * Builds and runs one collectible or obstacle prop in the current scene. Create(int, int, Vector3,
 * float[]) reads the template, places the prop on the ground, and spawns its mesh and optional
 * effect. It then sizes the collider, registers the item with scene lists and creates one instance
 * of each state before entering Create. After that, the scene drives it through Update, which
 * forwards to the state machine. Collect turns a touch by moto nIndex into a state change or a
 * call on a moto. The ChangeTo methods guard on m_eStatus, which each state's Enter sets, as None
 * does.
 */
using System;
using UnityEngine;
using ItemState;

public class Item{

	public Scene m_Scene;
	public int m_nIndex;
	public GameObject m_Obj;
	public GameObject m_ShowObj;

	public STATUS m_eStatus;
	public string m_strName;

	/// <summary>
	/// Spawn position. When the template has a show effect, y is raised by 0.9 and the raised value
	/// stays stored here.
	/// </summary>
	public Vector3 m_BirthPos = new Vector3();

	public Vector3 collectPos = new Vector3();

	public StateMachine<Item> m_StateMachine;

	public None m_StateNone;
	public Create m_StateCreate;
	public Idle m_StateIdle;
	public Patrol m_StatePatrol;
	public ItemState.Rotation m_StateRotation;
	public Zoom m_StateZoom;
	public GoldAttrace m_StateGoldAttrace;
	public NitrogenAttrace m_StateNitrogenAttrace;
	public MagnetAttrace m_StateMagnetAttrace;
	public Missle m_StateMissle;
	public Breach m_StateBreach;
	public PickWeapons m_StatePickWeapons;
	public ThrowWeapons m_StateThrowWeapons;
	public Death m_StateDeath;
	public AddHp m_StateAddHp;
	public ShieldOn m_StateShieldOn;

	public ItemTemplate m_Template;
	public float m_nSpeed;
	public float[] m_ParameterList;
	/// <summary>
	/// Distance added up by Forward. Create resets it to zero only for template id 15.
	/// </summary>
	public float m_MissleAttackDis;
	public RaycastHit m_Hit;

	public Item(){
		// Reads the scene from the Client singleton at construction, so an Item must be built only
		// after the scene window holds its scene.
		m_Scene = Client.GetInstance().m_SceneWin.m_Scene;
	}

	public override string ToString ()
	{
		return string.Format (" 物品 type = {0}, id = {1}, name = {2}, state = {3}, index = {4}", m_Template.m_nType, m_Template.m_nId, m_Template.m_strName, m_eStatus, m_nIndex);
	}

	public void Update(float nTime){
		m_StateMachine.Update (nTime);
	}

	/// <summary>
	/// nIndex is kept for naming: both spawned objects are named nIndex + 100, so index 4 gives
	/// "104".
	/// </summary>
	public bool Create(int nIndex, int nId, Vector3 pos,float[] parameter)
	{
		m_eStatus = STATUS.NONE;
		m_nIndex = nIndex;

		m_ParameterList = parameter;

		m_Template = Client.GetInstance().m_ItemManager.GetTemplate(nId);

		if(m_Template.m_nId == 15){
			m_MissleAttackDis = 0;
		}

		// Ground height under pos, kept only if above pos.y. For example, ground 1.2 with pos.y 3
		// gives y = 3, and ground 5 gives 5.
		float y = m_Scene.m_MyMoto.Ground (pos.x, pos.y, pos.z);
		if (y < pos.y) {
			y = pos.y;
		}

		if(m_Template.m_nId == 1){
			y += 0.5f;
		}
		m_BirthPos.Set (pos.x, y, pos.z);
		if (m_Template.m_strMesh != string.Empty) {

			GameObject pObj = Resources.Load("Perfabs/"+m_Template.m_strMesh) as GameObject;
			m_Obj = Component.Instantiate(pObj) as GameObject;
			if(null == m_Obj){
				Debug.LogError("模型名: "+m_Template.m_strMesh);
			}

			m_Obj.transform.parent = Client.GetInstance().m_MapObj.transform;
			m_Obj.transform.position = m_BirthPos;
		}

		if(m_Template.m_strShow_Effect != string.Empty){
			// The mesh was already placed at the unraised height, so only the effect and later
			// uses of m_BirthPos get the +0.9.
			m_BirthPos.y += 0.9f;
			GameObject pHitEffect = Resources.Load("effect/"+m_Template.m_strShow_Effect) as GameObject;
			m_ShowObj = Component.Instantiate(pHitEffect) as GameObject;
			if(null == m_ShowObj){//安全第一
				Debug.LogError("显示特效名: "+m_Template.m_strShow_Effect);
			}
			m_ShowObj.transform.parent = Client.GetInstance().m_MapObj.transform;
			m_ShowObj.transform.position = m_BirthPos;
			m_ShowObj.name = (m_nIndex + 100).ToString();
			// With an effect present, the mesh is hidden and the effect object is what the player
			// sees.
			if(m_Obj != null){
				m_Obj.SetActive(false);
			}
		}

		if (m_Template.m_nBreach == 1) {
		
			m_Scene.m_BreachList.Add(this);
		}

		if (m_Obj != null) {


			// Id 15 copies the player moto's rotation. Other items take the rotation of the
			// transform the moto's last raycast hit, adding 180 to yaw when the scene direction is
			// -1, so a hit yaw of 30 becomes 210.
			if(m_Template.m_nId == 15){
				m_Obj.transform.eulerAngles = m_Scene.m_MyMoto.m_Obj.transform.eulerAngles; 
			}else if (m_Scene.m_MyMoto.m_Hit.transform != null){
				m_Obj.transform.eulerAngles =
					new Vector3(m_Scene.m_MyMoto.m_Hit.transform.eulerAngles.x,
					            m_Scene.m_MyMoto.m_Hit.transform.eulerAngles.y + (m_Scene.m_Template.m_nDir == -1 ? 1: 0)*180,
				            m_Scene.m_MyMoto.m_Hit.transform.eulerAngles.z);
				if(m_Template.m_strShow_Effect != string.Empty){
					m_ShowObj.transform.eulerAngles = m_Obj.transform.eulerAngles;
				}

				// Ids 16 and 17 widen x by the hit transform's x scale minus 1. A mesh x of 1 on a
				// surface scaled 3 becomes 3.
				if(m_Template.m_nId == 16 || m_Template.m_nId == 17){
					m_Obj.transform.localScale = new Vector3(
						m_Obj.transform.localScale.x + (m_Scene.m_MyMoto.m_Hit.transform.localScale.x - 1)
						,m_Obj.transform.localScale.y,
						m_Obj.transform.localScale.z);
				}
			}else{
				Debug.LogError("道具取路面的方向错误" + m_Obj.transform.eulerAngles+",m_nId="+m_Template.m_nId+",m_nIndex="+m_nIndex);
			}
			m_Obj.name = (m_nIndex + 100).ToString();

		}



		// The collider is resized only if some size component is nonzero. The effect's collider is
		// also multiplied by the scene's m_nGetWeapon factor, while the mesh collider uses the raw
		// sizes.
		if(m_Template.m_nCollider_Size[0]!=0 || m_Template.m_nCollider_Size[1] != 0 || m_Template.m_nCollider_Size[2]!= 0 ){

			if(m_ShowObj != null){
				BoxCollider pBoxCollider = m_ShowObj.GetComponent<BoxCollider>();
				pBoxCollider.size = new Vector3(m_Template.m_nCollider_Size[0], m_Template.m_nCollider_Size[1], m_Template.m_nCollider_Size[2])*m_Scene.m_nGetWeapon;
			}else{
				BoxCollider pBoxCollider = m_Obj.GetComponent<BoxCollider>();
				pBoxCollider.size = new Vector3(m_Template.m_nCollider_Size[0], m_Template.m_nCollider_Size[1], m_Template.m_nCollider_Size[2]);
			}
		}

		// The states must exist before ChangeToCreate, which hands m_StateCreate to the new
		// machine.
		m_StateMachine = new StateMachine<Item> (this);

		m_StateNone = new None(this);
		m_StateCreate = new Create(this);
		m_StateIdle = new Idle(this);
		m_StatePatrol = new Patrol(this);
		m_StateRotation = new ItemState.Rotation(this);
		m_StateZoom = new Zoom(this);
		m_StateGoldAttrace = new GoldAttrace (this);
		m_StateNitrogenAttrace = new NitrogenAttrace(this);
		m_StateMagnetAttrace = new MagnetAttrace(this);
		m_StateMissle = new Missle (this);
		m_StateBreach = new Breach(this);
		m_StatePickWeapons = new PickWeapons(this);
		m_StateThrowWeapons = new ThrowWeapons (this);
		m_StateDeath = new Death(this);
		m_StateAddHp = new AddHp(this);
		m_StateShieldOn = new ShieldOn(this);

		ChangeToCreate ();

		// Joining m_ItemUpdateList is what lets the scene call Update each frame.
		m_Scene.m_ItemUpdateList.Add (this);

		//金币事先放好,方便后面玩家定位
		if (m_Template.m_nId == 1) {
			
			m_Scene.m_GoldList.Add(this);
		}

		return true;
	}

	/// <summary>
	/// Loads only the template and mesh at the origin. It builds no state machine, sets no index
	/// and joins no scene list.
	/// </summary>
	public bool Create(int nId)
	{
		
		m_Template = Client.GetInstance().m_ItemManager.GetTemplate(nId);

		if (m_Template.m_strMesh != string.Empty) {
			
			GameObject pObj = Resources.Load("Perfabs/"+m_Template.m_strMesh) as GameObject;
			m_Obj = Component.Instantiate(pObj) as GameObject;
			if(null == m_Obj){
				Debug.LogError("模型名: "+m_Template.m_strMesh);
			}
			
			m_Obj.transform.parent = Client.GetInstance().m_MapObj.transform;
			m_Obj.transform.position = new Vector3(0, 0, 0);
		}
		
		return true;
	}

	/// <summary>
	/// Destroys only m_Obj. m_ShowObj and scene list entries are left as they are.
	/// </summary>
	public void Release(){
		GameObject.Destroy(m_Obj);
		m_Obj = null;
	}

	/// <summary>
	/// Makes a square footprint of nSize. Height is nSize when bFlag is true, otherwise double the
	/// current height: size.y 1.5, nSize 2, bFlag false gives (2, 3, 2).
	/// </summary>
	public void SetCollider(float nSize, bool bFlag = true){
		BoxCollider pBoxCollider = m_Obj.GetComponent<BoxCollider>();
		float height = pBoxCollider.size.y * 2;
		if (bFlag) {
			height = nSize;
		}
		pBoxCollider.size = new Vector3(nSize, height, nSize );
	}


	/// <summary>
	/// Index 8 stands for the player moto (m_MyMoto), and other indices select m_MotoList entries.
	/// Only index-8 pickups set iscollecting, which triggers one TaskPrompt after the switch.
	/// </summary>
	public void Collect(int nIndex){
		int nId = m_Template.m_nId;
		bool iscollecting = false;
		switch(nId){
			
		case 1:
				if (nIndex == 8) {
					ChangeToGoldAttrace(nId);
					iscollecting = true;
				}
			break;
		case 2:
			if (nIndex == 8) {
				ChangeToNitrogenAttrace(nId);
				iscollecting = true;
			}
			break;
		case 3:
			if (nIndex == 8) {
				ChangeToMagnetAttrace(nId);
				iscollecting = true;
			}
			break;
		case 4:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.ChangeToJumpLeft(nId);
				iscollecting = true;
			}else{
				m_Scene.m_MotoList[nIndex].ChangeToJumpLeft();
			}
			break;
		case 5:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.ChangeToJumpRight(nId);
				iscollecting = true;
			}else{
				m_Scene.m_MotoList[nIndex].ChangeToJumpRight();
			}
			break;
		case 6:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.ChangeToJump(nId);
				iscollecting = true;
			}else{
				m_Scene.m_MotoList[nIndex].ChangeToJump();
			}
			break;
		case 7:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.AddSpeedArea(nId);
				iscollecting = true;
			}
			break;
		case 8:
			if (nIndex == 8) {
				ChangeToShield(nId);
				iscollecting = true;
			}
			break;
		case 9:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.Impact(m_Obj, nId);
				iscollecting = true;
			}
			break;
		case 10:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.Impact(m_Obj, nId);
				iscollecting = true;
			}
			break;
		case 11:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.Impact(m_Obj, nId);
				iscollecting = true;
			}
			break;
		case 12:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.Impact(m_Obj, nId);
				iscollecting = true;
			}
			break;
		case 13:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.Impact(m_Obj, nId);
				iscollecting = true;
			}
			break;
		case 14:
			if (nIndex == 8) {
				ChangeToAddHp(nId);
				iscollecting = true;
			}
			break;
		case 16:
			// In match scenes each moto is ranked once, in arrival order. Its index goes into the
			// first slot holding 100 unless already present, so [3, 100, 100] with index 5 becomes
			// [3, 5, 100].
			if (nIndex <= 8 && m_Scene.m_Template.m_nType == (int)SceneState.TYPE.MATCH) {
				bool bFlag = false;
				for(int i=0; i<m_Scene.m_MotoEndRank.Length; i++){
					if(m_Scene.m_MotoEndRank[i] == nIndex){
						bFlag = true;
						break;
					}
				}
				if(!bFlag){
					for(int i=0; i<m_Scene.m_MotoEndRank.Length; i++){
						if(m_Scene.m_MotoEndRank[i] == 100){
							m_Scene.m_MotoEndRank[i] = nIndex;
							break;
						}
					}

				}
				Debug.Log("碰撞到终点线！！！！！！！！！！！！");
			}
			if(nIndex == 8){
				m_Scene.m_MyMoto.DestinationEnd(nId);
				iscollecting = true;
			}
			break;
		case 17:
			if (nIndex == 8) {
				m_Scene.m_MyMoto.DestinationBegin(nId);
				iscollecting = true;
			}
			break;
		case 18:
			if (nIndex == 8) {
				ChangeToPickWeapons(nId);
				iscollecting = true;
			}
			break;
		case 24:
			if (nIndex == 8) {
				ChangeToGift();
				iscollecting = true;
			}
			break;
		// Ids with no case kill the item on a player touch, unless it is already in DEATH.
		default:
			if(m_eStatus != STATUS.DEATH && nIndex == 8){
				ChangeToDeath();
			}
			break;
		}
		if (iscollecting) {
			Client.GetInstance().m_SceneWin.TaskPrompt();
		}
	}

	/// <summary>
	/// Moves along the object's forward by nTimeCount * m_nSpeed, fixing y at 2.4. At speed 20 and
	/// 0.05 s that is 1 unit, also added to m_MissleAttackDis.
	/// </summary>
	public void Forward(float nTimeCount)
	{
		Vector3 pos = m_Obj.transform.position;
		float nDis = nTimeCount * m_nSpeed;
		Vector3 posTwo = pos + m_Obj.transform.forward * nDis;
		m_MissleAttackDis += nDis;
		m_Obj.transform.position = new Vector3(posTwo.x, 2.4f, posTwo.z);
	}
	public void ChangeToNone()
	{
		m_StateMachine.ChangeState(m_StateNone);
	}

	public void ChangeToCreate()
	{
		m_StateMachine.ChangeState(m_StateCreate);
	}
	
	public void ChangeToIdle()
	{
		m_StateMachine.ChangeState(m_StateIdle);
	}

	public void ChangeToPatrol()
	{
		m_StateMachine.ChangeState(m_StatePatrol);
	}

	public void ChangeToRotation()
	{
		m_StateMachine.ChangeState(m_StateRotation);
	}

	public void ChangeToZoom()
	{
		m_StateMachine.ChangeState(m_StateZoom);
	}

	public void ChangeToGoldAttrace(int id)
	{
		// The status guard keeps repeated touches from re-entering the state and counting the
		// pickup in m_MotoGetItems twice.
		if (m_eStatus != STATUS.GOLD_ATTRACE) {
			m_StateMachine.ChangeState (m_StateGoldAttrace);
			m_Scene.m_MotoGetItems[ id ] ++;
			SoundManger.playOneShot(Comm.SOUND_GOLD, 0.5f);
		} else {
		}
	}

	public void ChangeToNitrogenAttrace(int id)
	{
		if (m_eStatus != STATUS.NITROGEN_ATTRACE) {
			m_StateMachine.ChangeState(m_StateNitrogenAttrace);
			m_Scene.m_MotoGetItems[ id ] ++;
		}
	}
	
	public void ChangeToMagnetAttrace(int id)
	{
		if (m_eStatus != STATUS.MAGNET_ATTRACE) {
			m_StateMachine.ChangeState(m_StateMagnetAttrace);
			m_Scene.m_MotoGetItems[ id ] ++;
		}
	}

	public void ChangeToMissle()
	{
		if (m_eStatus != STATUS.MISSILE) {
			m_StateMachine.ChangeState (m_StateMissle);
		}
	}

	public void ChangeToBreach()
	{
		
		if (m_eStatus != STATUS.BREACH) {
			m_StateMachine.ChangeState (m_StateBreach);
		}
	}

	/// <summary>
	/// No status guard, so each call restarts the state and replays the sound.
	/// </summary>
	public void ChangeToPickWeapons(int id)
	{
		SoundManger.playOneShot(Comm.MUSIC_PICK, 0.5f);
		m_StateMachine.ChangeState (m_StatePickWeapons);
	}

	public void ChangeToThrowWeapons()
	{
		if (m_eStatus != STATUS.THROW_WEAPONS && m_eStatus != STATUS.DEATH) {
			m_StateMachine.ChangeState (m_StateThrowWeapons);
		}
	}
	
	public void ChangeToDeath()
	{
		m_StateMachine.ChangeState (m_StateDeath);
	}

	public void ChangeToGift()
	{
		SoundManger.playOneShot(Comm.MUSIC_PACKAGE, 1f);
		int id = 0;
		// Integer Random.Range excludes its upper bound, so any index of m_n20RMBGift can be
		// drawn.
		id =Client.GetInstance().m_PublicWin.m_n20RMBGift[UnityEngine.Random.Range(0,Client.GetInstance().m_PublicWin.m_n20RMBGift.Length)];
		// Pauses the scene window and shows the gift panel, then hides the effect object.
		Client.GetInstance().m_SceneWin.m_bIsPase = true;
		Client.GetInstance().m_PublicWin.m_nGiftType = (int)Comm.PAUSE_TYPE.ITEM_PING_GIFT;
		Client.GetInstance().m_PublicWin.m_nGiftTemplate = Client.GetInstance().m_GiftTemplateManager.GetTemplate(id);
		Client.GetInstance().m_PublicWin.ShowGiftInfo();
		m_ShowObj.SetActive(false);

	}

	public void ChangeToAddHp(int id)
	{
		if(m_eStatus != STATUS.ADD_HP){
			m_StateMachine.ChangeState(m_StateAddHp);
			// A negative hp becomes 0 before SetHP, so -5 is passed as 0. Positive values pass
			// unchanged.
			int hp = m_Template.m_nHp;
			if( hp != 0){
				hp = hp>0?hp:0;
			}
			m_Scene.m_MyMoto.SetHP( hp);
			m_Scene.m_MotoGetItems[ id ] ++;
		}
	}

	public void ChangeToShield(int id)
	{
		if(m_eStatus != STATUS.SHIELD){
			m_StateMachine.ChangeState(m_StateShieldOn);
			// Enters ShieldOn on the item and calls Shield on the player moto, then counts the
			// pickup.
			m_Scene.m_MyMoto.Shield();
			m_Scene.m_MotoGetItems[ id ] ++;
		}
	}
}


namespace ItemState
{
	/// <summary>
	/// Idle placeholder state. Enter only marks the owner NONE, and Execute and Exit do nothing.
	/// </summary>
	public class None: State<Item>{
		public None (Item owner){
			base.m_pOwner = owner;
		}
		public override void Enter()
		{
			m_pOwner.m_eStatus = STATUS.NONE;
		}
		
		public override void Execute(float nTime)
		{
		}
		
		
		public override void Exit()
		{
			
		}
	}
}
