/*
 * Holds one NPC AI step: its ids and type, the walk-to-tile, walk-to-furniture, talk and camera
 * settings, with Korean, English and Japanese text variants. The text properties return the
 * variant for RsLanguage.CurrentLanguage and fall back to English. ConvertToDBCData and SetByDB
 * copy every field to and from DBC_NPCAIData, turning the type into an int, the tile into separate
 * X and Y values and lists into arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;

// 실제 AI 하나하나의 속성 데이터 클래스 입니다.
public class RsNPCAIData
{
	// ---------------- 공통 속성 ------------------------------------------------------------
	public int AIID;
	/// <summary>
	/// Group the step belongs to; RsNPCAICtrl looks steps up by AIID within one group.
	/// </summary>
	public int AIGroupID;
	public string AI_Description = string.Empty;
	
	// ---------------- 공통(전체, 목표) 속성 -------------------------------------------------
	public bool IsStartType = false;
	/// <summary>
	/// Stored as an int in DBC_NPCAIData.
	/// </summary>
	public eRsNPCAItype AIType ;

	//  ---------------- MoveToPoints(전체 이동) 속성 -----------------------------------------
	public TileCoord Move_Point_TileCoord;
	public string Move_ArriveText_Kor = string.Empty;	// 도착시  모션 및 대사
	public string Move_ArriveText_Eng = string.Empty;	// 도착시  모션 및 대사
	public string Move_ArriveText_Jpn = string.Empty;	// 도착시  모션 및 대사
	/// <summary>
	/// RsNPCAICtrl uses this as the wait for every step type and as the talk button's timeout.
	/// </summary>
	public float Move_ArriveRestTime;			// 도착시
	public List<string> Move_Anim_Names = new List<string>();// 도착시 동작들중 랜덤으로 조정됨.
	public int Move_NextAIID;					// 도착시  AI
	/// <summary>
	/// Next id used when the NPC is clicked during a MoveToPoints step; 0 ignores the click.
	/// </summary>
	public int Move_TouchLinkAIID;

	//  ---------------- MoveToTargets(목표 이동) 속성 ----------------------------------------
	public int ToTarget_Obj_ItemID;
	public string ToTarget_ArriveText_Kor = string.Empty;
	public string ToTarget_ArriveText_Eng = string.Empty;
	public string ToTarget_ArriveText_Jpn = string.Empty;
	public float ToTarget_ArriveRestTime;
	public int ToTarget_NextAIID=0;				// 가구 근처 도착시  AI
	public int NoTarget_NextAIID=0;				// 가구가 없을때 AI
	/// <summary>
	/// Next id used when the NPC is clicked during any step other than MoveToPoints; 0 ignores the
	/// click.
	/// </summary>
	public int Totarget_TouchLinkAIID = 0;

	//  ---------------- 대화(Talk) 속성 ------------------------------------------------------
	public string Talk_AskText_Kor = string.Empty;						// 응답 : 질문 
	public string Talk_AskText_Eng = string.Empty;						// 응답 : 질문 
	public string Talk_AskText_Jpn = string.Empty;						// 응답 : 질문 
	/// <summary>
	/// Kept separately from the reply list lengths, and nothing here keeps them equal.
	/// </summary>
	public int ReplyCount;										// 응답 : 응답 개수
	public List<string> Talk_ReplyTextList_Kor = new List<string>();	// 응답 : 응답 리스트
	public List<string> Talk_ReplyTextList_Eng = new List<string>();	// 응답 : 응답 리스트
	public List<string> Talk_ReplyTextList_Jpn = new List<string>();	// 응답 : 응답 리스트
	public List<int> Talk_Reply_AI_Id_List = new List<int>();					// 응답 : 선택 ID 리스트
	/// <summary>
	/// Seconds RsNPCAICtrl waits for a reply after the talk button is clicked.
	/// </summary>
	public float Talk_RestTime;
	public int Talk_NoReplyAIID;												// 응답 : 응답 아니면? ID

    /// <summary>
    /// When set, the camera follows the NPC with this offset; a ZoomFactor of 0 keeps the previous
    /// zoom limit.
    /// </summary>
    public bool isAttatchCamera = false;
    public float CameraOffset_X = 0f;
    public float CameraOffset_Y = 0f;
    public float ZoomFactor = 0f;
	
	public RsNPCAIData()
	{
		
	}
	
	/// <summary>
	/// Sets only the id and leaves the other fields at their defaults.
	/// </summary>
	public RsNPCAIData(int aiId)
	{
		AIID = aiId;
	}
	
	/// <summary>
	/// Picks the arrive text for the current language; any language outside the three returns the
	/// English text.
	/// </summary>
	public string Move_ArriveText
	{
		get 
		{
			switch (RsLanguage.CurrentLanguage)
			{
			case RsLanguage.eDefine._Kor:
				return Move_ArriveText_Kor;
			case RsLanguage.eDefine._Eng:
				return Move_ArriveText_Eng;
			case RsLanguage.eDefine._Jpn:
				return Move_ArriveText_Jpn;
			}
			return Move_ArriveText_Eng;
		}
	}
	
	public string ToTarget_ArriveText
	{
		get 
		{
			switch (RsLanguage.CurrentLanguage)
			{
			case RsLanguage.eDefine._Kor:
				return ToTarget_ArriveText_Kor;
			case RsLanguage.eDefine._Eng:
				return ToTarget_ArriveText_Eng;
			case RsLanguage.eDefine._Jpn:
				return ToTarget_ArriveText_Jpn;
			}
			return ToTarget_ArriveText_Eng;
		}
	}
	
	public string Talk_AskText
	{
		get 
		{
			switch (RsLanguage.CurrentLanguage)
			{
			case RsLanguage.eDefine._Kor:
				return Talk_AskText_Kor;
			case RsLanguage.eDefine._Eng:
				return Talk_AskText_Eng;
			case RsLanguage.eDefine._Jpn:
				return Talk_AskText_Jpn;
			}
			return Talk_AskText_Eng;
		}
	}

	/// <summary>
	/// Returns the stored list itself, so changes made through it alter that language's list.
	/// </summary>
	public List<string> Talk_ReplyTextList
	{
		get 
		{
			switch (RsLanguage.CurrentLanguage)
			{
			case RsLanguage.eDefine._Kor:
				return Talk_ReplyTextList_Kor;
			case RsLanguage.eDefine._Eng:
				return Talk_ReplyTextList_Eng;
			case RsLanguage.eDefine._Jpn:
				return Talk_ReplyTextList_Jpn;
			}
			return Talk_ReplyTextList_Eng;
		}
	}
	
	/// <summary>
	/// Builds a new record, copying each list into a new array.
	/// </summary>
	public DBC_NPCAIData ConvertToDBCData()
	{
		return new DBC_NPCAIData()
		{
			AIID = AIID,
			AIGroupID = AIGroupID,
			AIDes = AI_Description,
				
			IsStartType = IsStartType,
			AIType = (int)AIType,
				
			Move_Point_TileCoord_X = Move_Point_TileCoord.x,
			Move_Point_TileCoord_Y = Move_Point_TileCoord.y,
			Move_ArriveText_Kor= Move_ArriveText_Kor,
			Move_ArriveText_Eng= Move_ArriveText_Eng,
			Move_ArriveText_Jpn= Move_ArriveText_Jpn,
			Move_ArriveRestTime = Move_ArriveRestTime,
			Move_Anim_NamesArray = Move_Anim_Names.ToArray(),
			Move_NextAIID = Move_NextAIID,
			Move_TouchLinkAIID = Move_TouchLinkAIID,
				
			ToTarget_Obj_ItemID = ToTarget_Obj_ItemID,
			ToTarget_ArriveText_Kor = ToTarget_ArriveText_Kor,
			ToTarget_ArriveText_Eng = ToTarget_ArriveText_Eng,
			ToTarget_ArriveText_Jpn = ToTarget_ArriveText_Jpn,
			ToTarget_ArriveRestTime = ToTarget_ArriveRestTime,
			ToTarget_NextAIID = ToTarget_NextAIID,
			NoTarget_NextAIID = NoTarget_NextAIID,
			Totarget_TouchLinkAIID = Totarget_TouchLinkAIID,
			
			Talk_AskText_Kor= Talk_AskText_Kor,
			Talk_AskText_Eng= Talk_AskText_Eng,
			Talk_AskText_Jpn= Talk_AskText_Jpn,
			ReplyCount = ReplyCount,
			Talk_ReplyTextList_KorArray = Talk_ReplyTextList_Kor.ToArray(),
			Talk_ReplyTextList_EngArray = Talk_ReplyTextList_Eng.ToArray(),
			Talk_ReplyTextList_JpnArray = Talk_ReplyTextList_Jpn.ToArray(),
			Talk_Reply_AI_Id_ListArray = Talk_Reply_AI_Id_List.ToArray(),
			Talk_RestTime = Talk_RestTime,
			Talk_NoReplyAIID = Talk_NoReplyAIID,

            IsAttatchCamera = isAttatchCamera,
            CameraOffset_X = CameraOffset_X,
            CameraOffset_Y = CameraOffset_Y,
            ZoomFactor = ZoomFactor
		};
	}
	
	/// <summary>
	/// Copies each array into a new list, so every array in dbData must be non-null or the List
	/// constructor throws.
	/// </summary>
	public void SetByDB(DBC_NPCAIData dbData)
	{
		AIID = dbData.AIID;
		AIGroupID = dbData.AIGroupID ;
		AI_Description = dbData.AIDes ;
		
		AIType = (eRsNPCAItype) dbData.AIType ;
		IsStartType = dbData.IsStartType;
		
		// Rebuilds the tile from the separately stored X and Y.
		Move_Point_TileCoord = new TileCoord(dbData.Move_Point_TileCoord_X, dbData.Move_Point_TileCoord_Y);
		Move_ArriveText_Kor = dbData.Move_ArriveText_Kor;
		Move_ArriveText_Eng = dbData.Move_ArriveText_Eng;
		Move_ArriveText_Jpn = dbData.Move_ArriveText_Jpn;
		Move_ArriveRestTime = dbData.Move_ArriveRestTime;
		Move_Anim_Names = new List<string>(dbData.Move_Anim_NamesArray);
		Move_NextAIID = dbData.Move_NextAIID;
		Move_TouchLinkAIID = dbData.Move_TouchLinkAIID;

		ToTarget_Obj_ItemID = dbData.ToTarget_Obj_ItemID;
		ToTarget_ArriveText_Kor = dbData.ToTarget_ArriveText_Kor;
		ToTarget_ArriveText_Eng = dbData.ToTarget_ArriveText_Eng;
		ToTarget_ArriveText_Jpn = dbData.ToTarget_ArriveText_Jpn;
        ToTarget_ArriveRestTime = dbData.ToTarget_ArriveRestTime;
		ToTarget_NextAIID = dbData.ToTarget_NextAIID;
		NoTarget_NextAIID = dbData.NoTarget_NextAIID;
		Totarget_TouchLinkAIID = dbData.Totarget_TouchLinkAIID;
		
		Talk_AskText_Kor = dbData.Talk_AskText_Kor;
		Talk_AskText_Eng = dbData.Talk_AskText_Eng;
		Talk_AskText_Jpn = dbData.Talk_AskText_Jpn;
		ReplyCount = dbData.ReplyCount;
		Talk_ReplyTextList_Kor = new List<string>(dbData.Talk_ReplyTextList_KorArray);
		Talk_ReplyTextList_Eng = new List<string>(dbData.Talk_ReplyTextList_EngArray);
		Talk_ReplyTextList_Jpn = new List<string>(dbData.Talk_ReplyTextList_JpnArray);
		Talk_Reply_AI_Id_List = new List<int>(dbData.Talk_Reply_AI_Id_ListArray);
		Talk_RestTime = dbData.Talk_RestTime;
		Talk_NoReplyAIID = dbData.Talk_NoReplyAIID ;

        isAttatchCamera = dbData.IsAttatchCamera;
        CameraOffset_X = dbData.CameraOffset_X;
        CameraOffset_Y = dbData.CameraOffset_Y;
        ZoomFactor = dbData.ZoomFactor;
	}
	
	/// <summary>
	/// Shows only the two ids, e.g. AIID 12 in group 3 gives "RsNPCAIData[AIID=12, AIGroupID=3]".
	/// </summary>
	public override string ToString ()
	{
		string returnString = "RsNPCAIData[" ;
		returnString += "AIID" + "=" + AIID ;
		returnString += ", AIGroupID" + "=" + AIGroupID;
		returnString += "]";
		
		return returnString ;
	}
	
}
