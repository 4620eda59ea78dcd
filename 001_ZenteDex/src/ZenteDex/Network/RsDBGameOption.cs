namespace ZenteDex.Network
{
    /// <summary>
    /// User sound, push and title options; all are on by default.
    /// </summary>
    public class RsDBGameOption : RsDBVersion, System.ICloneable
    {
        public bool Sound_BGM_ON = true;	//	BGM On, OFF 여부
        public bool Sound_FX_ON  = true;	//	음향 On, Off 여부
        public bool Push_Alarm_ON  = true;	//	푸쉬 알람 On, Off 여부
        public bool Push_Night_ON  = true;	//	심야 푸쉬 알람 허용 여부
		public bool Title_Show = true;

        public RsDBGameOption()
        {

        }

        public object Clone()
        {
            // A shallow copy is enough since every field is a bool.
            RsDBGameOption cloneObj = (RsDBGameOption)this.MemberwiseClone();

            return cloneObj;
        }

        //	사운드 BGM ON/OFF 설정
        public bool SetSoundBGM(bool flag)
        {
            Sound_BGM_ON = flag;
            return flag;
        }

        //	사운드 FX ON/OFF 설정
        public bool SetSoundFX(bool flag)
        {
            Sound_FX_ON = flag;
            return flag;
        }

        //	푸쉬 알림 ON/OFF 설정
        public bool SetPushAlarm(bool flag)
        {
            Push_Alarm_ON = flag;
            return flag;
        }

        //	푸쉬 심야 알림 ON/OFF 설정
        public bool SetNightPushAlarm(bool flag)
        {
            Push_Night_ON = flag;
            return flag;
        }
		
		//	칭호 표시 설정
		public bool SetShowTitle(bool flag)
		{
			Title_Show = flag;
			return flag;
		}

		/// <summary>
		/// Copies each option from the user's stored GameOption into this object.
		/// </summary>
		public void Init(RsDBUser dbUser) {
			this.Sound_BGM_ON = dbUser.GameOption.Sound_BGM_ON;
			this.Sound_FX_ON  = dbUser.GameOption.Sound_FX_ON;
			this.Push_Alarm_ON  = dbUser.GameOption.Push_Alarm_ON;
			this.Push_Night_ON  = dbUser.GameOption.Push_Night_ON;
			this.Title_Show = dbUser.GameOption.Title_Show;
		}
    }
}
