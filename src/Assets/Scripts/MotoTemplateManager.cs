/*
 * Holds a table of motorcycle templates and looks them up by id. Create appends eight hard-coded
 * MotoTemplate entries with ids 1 to 8, in that order, so each id sits at list index id minus 1.
 * GetTemplate relies on that layout for a direct index hit and falls back to a linear scan. Create
 * must run before any lookup, because the list starts empty and every lookup on it returns null.
 */
using System.Collections;
using System;
using UnityEngine;

public class MotoTemplateManager{
	/// <summary>
	/// Untyped list whose elements are cast to MotoTemplate on read, so adding any other type makes
	/// GetTemplate throw InvalidCastException.
	/// </summary>
	public	ArrayList m_List = new ArrayList();
	
	public MotoTemplateManager(){
		
	}
	
	/// <summary>
	/// Returns the template whose m_nId equals nId, or null when none matches.
	/// </summary>
	public	MotoTemplate GetTemplate(int nId)
	{
		// Ids of zero or below, or above the list count, return null without scanning, so an entry
		// with a large id placed early in the list is not found.
		if(nId > 0 && nId - 1  < m_List.Count)
		{
			MotoTemplate motoTemplate = (MotoTemplate)m_List[nId - 1];
			// Fast path: for nId 3 it reads index 2, which Create filled with id 3, and returns at
			// once.
			if(motoTemplate.m_nId == nId)
				return motoTemplate;
			
			// Runs only when the entry at index nId minus 1 has a different id; the first match in
			// list order wins.
			for(int i = 0 ;i < m_List.Count; i++)
			{
				motoTemplate = (MotoTemplate)m_List[i];
				if(motoTemplate.m_nId == nId)
					return motoTemplate;
			}
		}
		return null;	
	}
	
	/// <summary>
	/// Each call appends another full set, so calling it twice leaves duplicates that the fast path
	/// still resolves to the first set.
	/// </summary>
	public void Create()
	{
		MotoTemplate  motoTemplate = null;
		
		//m_nId = 1
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 1;
		motoTemplate.m_strName = "长岭战豹";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto1";
		motoTemplate.m_nDiamond_Price = 500;
		motoTemplate.m_strMesh = "moto1";
		motoTemplate.m_nAdd_Speed = 4;
		// The speed and hp arrays hold one more value than the exp and gold arrays below: 4
		// against 3 here, and 7 against 6 for id 4.
		motoTemplate.m_nSpeed = new float[]{40f, 40.5f, 41f, 41.5f};
		motoTemplate.m_nHp = new int[]{100, 130, 160, 200};
		motoTemplate.m_nExp_Update = new int[]{100, 300, 600};
		motoTemplate.m_nGold_Update = new int[]{500,2500,4000};
		motoTemplate.m_strDes = "单缸低排量,速度有待考验的入门级摩托.";
		motoTemplate.m_nAimoto = 0;
		m_List.Add(motoTemplate);	
		
		//m_nId = 2
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 2;
		motoTemplate.m_strName = "蓝宝龙300";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto2";
		motoTemplate.m_nDiamond_Price = 60000;
		motoTemplate.m_strMesh = "moto2";
		motoTemplate.m_nAdd_Speed = 6;
		motoTemplate.m_nSpeed = new float[]{42f, 42.5f, 43f, 43.5f, 44f};
		motoTemplate.m_nHp = new int[]{150, 190, 230, 270, 310};
		motoTemplate.m_nExp_Update = new int[]{100, 300, 600, 1000};
		motoTemplate.m_nGold_Update = new int[]{4000, 9000,15000,25000};
		motoTemplate.m_strDes = "发动机功率大的双缸轻型的进阶型摩托.";
		motoTemplate.m_nAimoto = 0;
		m_List.Add(motoTemplate);	
		
		//m_nId = 3
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 3;
		motoTemplate.m_strName = "川崎忍者";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto3";
		motoTemplate.m_nDiamond_Price = 120000;
		motoTemplate.m_strMesh = "moto3";
		motoTemplate.m_nAdd_Speed = 8;
		motoTemplate.m_nSpeed = new float[]{45f, 45.5f, 46f, 46.5f, 47f, 48f};
		motoTemplate.m_nHp = new int[]{200, 250, 300, 350, 400, 450};
		motoTemplate.m_nExp_Update = new int[]{100, 300, 600, 1000, 1500};
		motoTemplate.m_nGold_Update = new int[]{9000, 16000,25000,36000,50000};
		motoTemplate.m_strDes = "敏捷的操控性与更快极速结合的进阶型摩托.";
		motoTemplate.m_nAimoto = 0;
		m_List.Add(motoTemplate);	
		
		//m_nId = 4
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 4;
		motoTemplate.m_strName = "哈雷蓝鸟";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto4";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto4";
		motoTemplate.m_nAdd_Speed = 10;
		motoTemplate.m_nSpeed = new float[]{49f, 49.5f, 50f, 50.5f, 51f, 51.5f, 52f};
		motoTemplate.m_nHp = new int[]{300, 360, 420, 480, 540, 600, 660};
		motoTemplate.m_nExp_Update = new int[]{100, 300, 600, 1000, 1500, 2100};
		motoTemplate.m_nGold_Update = new int[]{16000, 25000,36000,48000,62000,80000};
		motoTemplate.m_strDes = "外形霸气动力强劲的进阶型摩托.";
		motoTemplate.m_nAimoto = 0;
		m_List.Add(motoTemplate);	
		
		//m_nId = 5
		motoTemplate = new MotoTemplate();
		// Entries 5 to 8 set m_nAimoto to 1 and leave all four stat arrays empty, so indexing them
		// throws IndexOutOfRangeException.
		motoTemplate.m_nId = 5;
		motoTemplate.m_strName = "AI1";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto1";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto5";
		motoTemplate.m_nAdd_Speed = 4;
		motoTemplate.m_nSpeed = new float[]{};
		motoTemplate.m_nHp = new int[]{};
		motoTemplate.m_nExp_Update = new int[]{};
		motoTemplate.m_nGold_Update = new int[]{};
		motoTemplate.m_strDes = "这是一摩托车d";
		motoTemplate.m_nAimoto = 1;
		m_List.Add(motoTemplate);	
		
		//m_nId = 6
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 6;
		motoTemplate.m_strName = "AI2";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto2";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto6";
		motoTemplate.m_nAdd_Speed = 6;
		motoTemplate.m_nSpeed = new float[]{};
		motoTemplate.m_nHp = new int[]{};
		motoTemplate.m_nExp_Update = new int[]{};
		motoTemplate.m_nGold_Update = new int[]{};
		motoTemplate.m_strDes = "这是一摩托车e";
		motoTemplate.m_nAimoto = 1;
		m_List.Add(motoTemplate);	
		
		//m_nId = 7
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 7;
		motoTemplate.m_strName = "AI3";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto3";
		motoTemplate.m_nDiamond_Price = 0;
		motoTemplate.m_strMesh = "moto7";
		motoTemplate.m_nAdd_Speed = 8;
		motoTemplate.m_nSpeed = new float[]{};
		motoTemplate.m_nHp = new int[]{};
		motoTemplate.m_nExp_Update = new int[]{};
		motoTemplate.m_nGold_Update = new int[]{};
		motoTemplate.m_strDes = "这是一摩托车f";
		motoTemplate.m_nAimoto = 1;
		m_List.Add(motoTemplate);	
		
		//m_nId = 8
		motoTemplate = new MotoTemplate();
		motoTemplate.m_nId = 8;
		motoTemplate.m_strName = "AI4";
		motoTemplate.m_nType = 1;
		motoTemplate.m_strUimesh = "ui_moto4";
		motoTemplate.m_nDiamond_Price = 0;
		// Reuses mesh "moto4" from id 4, while the other entries with m_nAimoto set to 1 use moto5
		// to moto7.
		motoTemplate.m_strMesh = "moto4";
		motoTemplate.m_nAdd_Speed = 10;
		motoTemplate.m_nSpeed = new float[]{};
		motoTemplate.m_nHp = new int[]{};
		motoTemplate.m_nExp_Update = new int[]{};
		motoTemplate.m_nGold_Update = new int[]{};
		motoTemplate.m_strDes = "这是一摩托车g";
		motoTemplate.m_nAimoto = 1;
		m_List.Add(motoTemplate);	
	}
}
