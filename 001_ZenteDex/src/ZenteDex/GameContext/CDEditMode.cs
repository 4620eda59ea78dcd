using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 편집 모드(방 꾸미기, 농작물 선택, 드레스룸)의 작업 사본: 현재 필드, 인벤토리, 프로필, 캐릭터를 복사해 두고
    /// 편집은 사본에만 하고, 확인할 때 원본과의 차이를 보낸다. 꾸미기 점수도 사본으로 계산한다.
    /// </summary>
    public class CDEditMode : Context
    {
        public enum eKind
        {
            None,
            FieldEdit,
            FarmingSelect,
            DressRoom,
        }

        private static CDEditMode m_Instance = null;
        public static CDEditMode Get
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new CDEditMode();
                return m_Instance;
            }
        }

        public CDEditModeField EditField { get; private set; }
        public CDEditModeInventory EditInventory { get; private set; }
        public CDEditModeProfile EditProfile { get; private set; }
        public CDEditModeChar EditCharactrEquip { get; private set; }

        public eKind CurrentKind { get; private set; }

        private readonly Property<bool> _privateIsCanRevertProperty = new Property<bool>();
        public Property<bool> IsCanRevertProperty { get { return _privateIsCanRevertProperty; } }
        public bool IsCanRevert { get { return IsCanRevertProperty.GetValue(); } set { IsCanRevertProperty.SetValue(value); } }

        private readonly Property<string> _privateMainProfileUrlProperty = new Property<string>();
        public Property<string> MainProfileUrlProperty { get { return _privateMainProfileUrlProperty; } }
        public string MainProfileUrl { get { return MainProfileUrlProperty.GetValue(); } set { MainProfileUrlProperty.SetValue(value); } }

        public CDEditMode()
        {
            EditField = new CDEditModeField();
            EditInventory = new CDEditModeInventory();
            EditProfile = new CDEditModeProfile();
            EditCharactrEquip = new CDEditModeChar();
            CurrentKind = eKind.None;
        }

        /// <summary>
        /// 유저 데이터로 편집 사본을 만든다. 방 꾸미기는 현재 필드를, 드레스룸은 캐릭터를 복사한다.
        /// itemTypes는 편집 인벤토리에 보여 줄 아이템 종류(인벤토리 목록은 GetDisplayStackItems가 종류로 거른다).
        /// </summary>
        public void Init(CDUser user, eKind kind, Ref_ItemType[] itemTypes = null)
        {
            CurrentKind = kind;
            IsCanRevert = false;

            EditProfile.Init(user.Profile);
            EditInventory.Init(user.Inventory);

            if (kind == eKind.FieldEdit && user.Home.CurrentField != null)
                EditField.Init(user.Home.CurrentField);

            if (kind == eKind.DressRoom)
                EditCharactrEquip.Init(user.Char);

            EditMode_CalculateDecoPoint();
        }

        /// <summary>
        /// 그 종류의 편집을 끝내고 사본을 비운다. 다른 종류의 편집 중이면 아무것도 하지 않는다.
        /// </summary>
        public void End(eKind kind)
        {
            if (CurrentKind != kind)
                return;

            CurrentKind = eKind.None;
            IsCanRevert = false;
            EditField.Clear();
            EditInventory.Clear();
        }

        /// <summary>
        /// 편집 사본 기준 꾸미기 점수에 addItemId 하나를 더한 결과(decoPoint, 더하는 점수, 빼는 점수).
        /// 편집 중인 필드는 사본으로, 나머지 필드는 원본으로 센다.
        /// </summary>
        public void GetCalculateDecoPoint(int addItemId, ref int decoPoint, ref int plusDeco, ref int minusDeco)
        {
            DecoInfo decoInfo = CalculateDecoPoint(addItemId);
            decoPoint = decoInfo.currentDecoPoint;
            plusDeco = decoInfo.maxDecoPoint;
            minusDeco = decoInfo.usedDecoPoint;
        }

        /// <summary>
        /// 편집 사본 기준 꾸미기 점수를 편집 프로필에 넣는다(화면 표시용).
        /// </summary>
        public void EditMode_CalculateDecoPoint()
        {
            EditProfile.SetDecoPoint(CalculateDecoPoint(0));
        }

        private DecoInfo CalculateDecoPoint(int addItemId)
        {
            CDUser user = RsGlobalUserMgr.Get.MyData;
            bool editingField = (CurrentKind == eKind.FieldEdit);

            int plus = 0;
            int minus = 0;
            int useTileCount = 0;
            int totalTileCount = 0;
            int[] ignoreFieldIDs = editingField ? new int[] { EditField.Field_ID } : null;
            user.Home.CalculateDecoPoint(ref plus, ref minus, ref useTileCount, ref totalTileCount, ignoreFieldIDs, null);
            if (editingField)
                EditField.CalculateDecoPoint(ref plus, ref minus, ref useTileCount, ref totalTileCount, null);

            DBC_ItemData itemData = (addItemId > 0) ? DBC_ItemData.GetData(addItemId) : null;
            if (itemData != null)
            {
                if (itemData.DecoPoint > 0)
                    plus += itemData.DecoPoint;
                else
                    minus += itemData.DecoPoint;
                useTileCount += itemData.PlaceWidth * itemData.PlaceHeight;
            }

            DecoInfo decoInfo = new DecoInfo();
            CDUser.CalculateDecoPoint(plus, minus, useTileCount, totalTileCount, user.Char, decoInfo);
            return decoInfo;
        }
    }
}
