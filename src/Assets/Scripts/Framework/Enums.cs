// 道具下标 (PlayerBase.m_nItemsCount)
public enum ITEM { MISSILE, DRIVE, AMBUSH, NITROUGEN, OIL, BRAKE }

// 武器的道具模板ID (UIWeapon.m_weaponIDs)
public enum ITEM_WEAPON { MACHINEGUN = 19, MISSILE = 20, FLAME = 27, TRACKING_MISSILE = 28, EXPLOSIVE = 29, MAGNETIC = 30 }

// 射线层掩码: 地面(第8层) 摩托(第13层)
public enum WindowLayer { Ground = 1 << 8, Hit = 1 << 13 }

// 碰撞对象: 玩家摩托的编号
public enum HitObjType { HIT_MOTO = 8 }
