/*
 * Keeps the HUD copies of gold, cash, heart, experience and inventory slot count, and moves them
 * toward the real values held by a profile, a level info and an inventory object. The constructor
 * binds each HUD value to a reader of its real field and publishes the instance through the static
 * Get, so the static SettingBegin and SettingEnd overloads need no reference. A change cycle runs
 * as SettingBegin, then SetTargetByOriginal, then Update each frame until every value settles.
 * SettingEnd snaps any value still waiting.
 */
using System;

public class CDHudDisplay : EZData.Context
{
	/// <summary>
	/// Held weakly so the static accessor does not keep a discarded HUD alive. Once the HUD is
	/// collected, Get returns null and the static helpers do nothing.
	/// </summary>
	protected static WeakReference mWeakGet;

	/// <summary>
	/// The three source objects are held weakly, so the HUD never keeps them alive. After
	/// collection, the matching property reads null.
	/// </summary>
	protected WeakReference mWeakOriginalProfile;
	protected WeakReference mWeakOriginalLevelInfo;
	protected WeakReference mWeakOriginalInventory;
	
	public CDHudValue Gold = new CDHudValue();
	public CDHudValue Cash = new CDHudValue();
	public CDHudValue Heart = new CDHudValue();
	public CDHudLevelInfo LevelInfo = new CDHudLevelInfo();
	public CDHudInventoryGageInfo InventoryGageInfo = new CDHudInventoryGageInfo();


	public CDHudDisplay(ZenteDex.GameContext.CDProfile profile, ZenteDex.GameContext.CDLevelInfo lvInfo, ZenteDex.GameContext.CDInventory inventory)
	{
		// Each value reads its real number through these delegates in SetTargetByOriginal, Update,
		// SettingEnd and OnResultObjectIsZero.
		Gold.GetOriginalValue = GetOriginalGold;
		Cash.GetOriginalValue = GetOriginalCash;
		Heart.GetOriginalValue = GetOriginalHeart;
		LevelInfo.GetOriginalValue = GetOriginalUserExp;
		InventoryGageInfo.GetOriginalValue = GetOriginalCurrentInventorySlotCount;

		OriginalProfile = profile;
		OriginalLevelInfo = lvInfo;
		OriginalInventory = inventory;

        // Each source object receives this HUD, and Get is then pointed at it, replacing any
        // earlier instance.
        profile.SetHudDisplay(this);
        lvInfo.SetHudDisplay(this);
        inventory.SetHudDisplay(this);
        Get = this;
	}

	//==============================================================================================

	/// <summary>
	/// 게임 실행 도중 HUD + Profile 데이터가 남아있을 CDHudDisplay
	/// </summary>
	public static CDHudDisplay Get
	{
		// Returns null both when nothing was set and when the referenced HUD has been collected.
		get { return mWeakGet != null && mWeakGet.Target != null ? mWeakGet.Target as CDHudDisplay : null; }
		set
		{
			// A non-null value gets a new WeakReference unless the current one already points at
			// it. Null clears the reference entirely.
			if (value != null)
			{
				if (mWeakGet == null || mWeakGet.Target != value)
				{
					mWeakGet = new WeakReference(value);
				}
				else
				{
					CDHudDisplay get = mWeakGet.Target as CDHudDisplay;
					if (get != value)
					{
						mWeakGet = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakGet = null;
			}
		}
	}

	/// <summary>
	/// 유저 정보
	/// </summary>
	protected ZenteDex.GameContext.CDProfile OriginalProfile
	{
		// Same weak-reference pattern as Get: reads null once the profile is collected.
		get { return mWeakOriginalProfile != null && mWeakOriginalProfile.Target != null ? mWeakOriginalProfile.Target as ZenteDex.GameContext.CDProfile : null; }
		set
		{
			if (value != null)
			{
				if (mWeakOriginalProfile == null || mWeakOriginalProfile.Target != value)
				{
					mWeakOriginalProfile = new WeakReference(value);
				}
				else
				{
					ZenteDex.GameContext.CDProfile originalProfile = mWeakOriginalProfile.Target as ZenteDex.GameContext.CDProfile;
					if (originalProfile != value)
					{
						mWeakOriginalProfile = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakOriginalProfile = null;
			}
		}
	}

	/// <summary>
	/// 레벨 정보
	/// </summary>
	protected ZenteDex.GameContext.CDLevelInfo OriginalLevelInfo
	{
		get { return mWeakOriginalLevelInfo != null && mWeakOriginalLevelInfo.Target != null ? mWeakOriginalLevelInfo.Target as ZenteDex.GameContext.CDLevelInfo : null; }
		set
		{
			if (value != null)
			{
				if (mWeakOriginalLevelInfo == null || mWeakOriginalLevelInfo.Target != value)
				{
					mWeakOriginalLevelInfo = new WeakReference(value);
				}
				else
				{
					ZenteDex.GameContext.CDLevelInfo origingalLevelInfo = mWeakOriginalLevelInfo.Target as ZenteDex.GameContext.CDLevelInfo;
					if (origingalLevelInfo != value)
					{
						mWeakOriginalLevelInfo = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakOriginalLevelInfo = null;
			}
		}
	}

	/// <summary>
	/// 아이템 인벤토리
	/// </summary>
	protected ZenteDex.GameContext.CDInventory OriginalInventory
	{
		get { return mWeakOriginalInventory != null && mWeakOriginalInventory.Target != null ? mWeakOriginalInventory.Target as ZenteDex.GameContext.CDInventory : null; }
		set
		{
			if (value != null)
			{
				if (mWeakOriginalInventory == null || mWeakOriginalInventory.Target != value)
				{
					mWeakOriginalInventory = new WeakReference(value);
				}
				else
				{
					ZenteDex.GameContext.CDInventory originalInventory = mWeakOriginalInventory.Target as ZenteDex.GameContext.CDInventory;
					if (originalInventory != value)
					{
						mWeakOriginalInventory = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakOriginalInventory = null;
			}
		}
	}

	//==============================================================================================

	/// <summary>
	/// Display 값들에게 실제 데이터를 입력하게 한다.
	/// </summary>
	public void SetTargetByOriginal()
	{
		// Moves every waiting value to ZeroResultObj and aims it at the real number. Values in
		// NoChange reject the new target and stay as they are.
		Gold.SetTargetByOriginal();
		Cash.SetTargetByOriginal();
		Heart.SetTargetByOriginal();
		LevelInfo.SetTargetByOriginal();
		InventoryGageInfo.SetTargetByOriginal();
	}

	/// <summary>
	/// 강제 업데이트 - Value Status가 변화 없음이면 강제 업데이트해주어야 한다
	/// </summary>
	public void UpdateForce()
	{
		// Each SetValue snaps display, start and target to the real value, but only for values
		// whose Status is NoChange. Values in a change cycle ignore it.
		Gold.SetValue(OriginalProfile.Gold);
		Cash.SetValue(OriginalProfile.Cash);
		Heart.SetValue(OriginalProfile.Heart);
		LevelInfo.SetValue(OriginalLevelInfo.UserExp);
		InventoryGageInfo.SetValue(OriginalInventory.CurrentInventorySlotCount);
	}

	/// <summary>
	/// 업데이트 - 시간 값, 보상 따위는 업데이트 규칙에 바탕을 둔다
	/// </summary>
	public void Update()
	{
		// Advances every value by Time.deltaTime, so this must run once per frame for each
		// animation to take CDHudValue.ChangeSeconds.
		Gold.Update();
		Cash.Update();
		Heart.Update();
		LevelInfo.Update();
		InventoryGageInfo.Update();
	}

	//==============================================================================================

	/// <summary>
	/// 실제 데이터 - 골드
	/// </summary>
	public long GetOriginalGold()
	{
        // Bound as Gold.GetOriginalValue, so the profile is read through the weak reference on
        // every call.
        return OriginalProfile.Gold;
	}

	/// <summary>
	/// 실제 데이터 - 캐시
	/// </summary>
	public long GetOriginalCash()
	{
        return OriginalProfile.Cash;
	}

	/// <summary>
	/// 실제 데이터 - 하트
	/// </summary>
	public long GetOriginalHeart()
	{
        return OriginalProfile.Heart;
	}

	/// <summary>
	/// 실제 데이터 - 유저 경험치
	/// </summary>
	public long GetOriginalUserExp()
	{
        return OriginalLevelInfo.UserExp;
	}

	/// <summary>
	/// 실제 데이터 - 유저 인벤토리
	/// </summary>
	public long GetOriginalCurrentInventorySlotCount()
	{
        return OriginalInventory.CurrentInventorySlotCount;
	}

	//==============================================================================================


	/// <summary>
	/// 변경 시작
	/// </summary>
	/// <param name="adjustMoney">조정될 머니</param>
	/// <param name="item">인벤 변경 여부</param>
	public static void SettingBegin(ZenteDex.Network.UserMoney adjustMoney, bool item = true)
	{
		// Only positive amounts begin a currency. For example, gold 0, cashFree 5, cashPay 0 and
		// heart 0 begin Cash alone, plus the inventory gauge because item defaults to true.
		// LevelInfo is never begun here.
		if (Get != null)
		{
			if (adjustMoney.gold > 0)
			{
				Get.Gold.SettingBegin();
			}

			// Free and paid cash share one HUD value, so their sum decides.
			if (adjustMoney.cashFree + adjustMoney.cashPay > 0)
			{
				Get.Cash.SettingBegin();
			}

			if (adjustMoney.heart > 0)
			{
				Get.Heart.SettingBegin();
			}

			if (item)
			{
				Get.InventoryGageInfo.SettingBegin();
			}
		}
	}

	/// <summary>
	/// 변경 시작
	/// </summary>
	/// <param name="exp">경험치 변동 여부</param>
	/// <param name="adjustMoney">조정될 머니</param>
	/// <param name="item">인벤 변경 여부</param>
	public static void SettingBegin(bool exp, ZenteDex.Network.UserMoney adjustMoney, bool item = true)
	{
		if (Get != null)
		{
			// Same as the money overload, except that experience is begun first when exp is true.
			if (exp)
			{
				Get.LevelInfo.SettingBegin();
			}

			if (adjustMoney.gold > 0)
			{
				Get.Gold.SettingBegin();
			}

			if (adjustMoney.cashFree + adjustMoney.cashPay > 0)
			{
				Get.Cash.SettingBegin();
			}

			if (adjustMoney.heart > 0)
			{
				Get.Heart.SettingBegin();
			}

			if (item)
			{
				Get.InventoryGageInfo.SettingBegin();
			}
		}
	}

	/// <summary>
	/// 변경 시작
	/// </summary>
	/// <param name="exp"></param>
	/// <param name="gold"></param>
	/// <param name="cash"></param>
	/// <param name="heart"></param>
	/// <param name="item"></param>
	public static void SettingBegin(bool exp = true, bool gold = true, bool cash = true, bool heart = true, bool item = true)
	{
		// Every flag defaults to true, so a call with no arguments begins all five values.
		if (Get != null)
		{
			if (exp)
			{
				Get.LevelInfo.SettingBegin();
			}

			if (gold)
			{
				Get.Gold.SettingBegin();
			}

			if (cash)
			{
				Get.Cash.SettingBegin();
			}

			if (heart)
			{
				Get.Heart.SettingBegin();
			}

			if (item)
			{
				Get.InventoryGageInfo.SettingBegin();
			}
		}
	}

	public static void SettingBegin(ZenteDex.Network.Reward reward)
	{
		if (Get != null)
		{
			// Reward type 1 begins experience, 2 gold, 3 heart, 4 cash and 5 the inventory gauge.
			// Any other type begins nothing.
			switch (reward.rewardType)
			{
				case 1:
					Get.LevelInfo.SettingBegin();
					break;

				case 2:
					Get.Gold.SettingBegin();
					break;

				case 3:
					Get.Heart.SettingBegin();
					break;

				case 4:
					Get.Cash.SettingBegin();
					break;

				case 5:
					Get.InventoryGageInfo.SettingBegin();
					break;

				default:
					break;
			}
		}
	}

	//==============================================================================================

	/// <summary>
	/// 변경 종료
	/// </summary>
	public static void SettingEnd()
	{
		// Does nothing when the HUD was never created or has been collected.
		if (Get != null)
		{
			Get.SettingEndValue();
		}
	}

	protected void SettingEndValue()
	{
		// Each SettingEnd acts only on a value still in WaitResultObj. Values already moving
		// toward a target are left for Update to finish.
		Gold.SettingEnd();
		Cash.SettingEnd();
		Heart.SettingEnd();
		LevelInfo.SettingEnd();
		InventoryGageInfo.SettingEnd();
	}
}
