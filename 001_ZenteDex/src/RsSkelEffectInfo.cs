/*
 * Ties a spawned effect control to an attach type and target name. The constructor registers the
 * instance as the control's owner. UpdateTransform asks the owning RsSkelAnimControl for the
 * target's pose and copies position and/or rotation according to the follow flags. Despawn
 * releases the control through RsEffect.
 */
using Spine;

public class RsSkelEffectInfo : RsEffectOwner
	{
		private const string strUpdateTransform = "UpdateTransform";

		public RsEffectControl effectControl;

		public Event.eAttachType attachType;

		public string attachTargetName;

		public RsSkelEffectInfo(RsEffectControl control, Event.eAttachType attach, string targetName)
		{
			this.effectControl = control;
			this.attachType = attach;
			this.attachTargetName = targetName;
			control.MyOwner = this;
		}

		/// <summary>
		/// These static fields are shared by every instance as ref buffers for GetEffectTransform,
		/// and are read right after that call.
		/// </summary>
		private static UnityEngine.Vector3 tempPos;

		private static UnityEngine.Quaternion tempRot;

		public void Despawn()
		{
			if (this.effectControl != null)
			{
				RsEffect.DeSpawnEffectCtrl(ref this.effectControl, false);
			}
		}

		public void UpdateTransform(RsSkelAnimControl owner)
		{
			if (this.effectControl != null && this.effectControl.IsSpawned && Event.IsFollow(this.attachType))
			{
				if (owner.GetEffectTransform(this.attachTargetName, this.attachType, ref RsSkelEffectInfo.tempPos, ref RsSkelEffectInfo.tempRot, "UpdateTransform"))
				{
					// The two flag tests are independent, so an attach type with both FollowPos
					// and FollowRot updates position and rotation.
					if ((this.attachType & Event.eAttachType.FollowPos) == Event.eAttachType.FollowPos)
					{
						this.effectControl.transform.position = RsSkelEffectInfo.tempPos;
					}
					if ((this.attachType & Event.eAttachType.FollowRot) == Event.eAttachType.FollowRot)
					{
						this.effectControl.transform.rotation = RsSkelEffectInfo.tempRot;
					}
				}
			}
		}
	}
