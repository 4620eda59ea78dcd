/*
 * Holds one buff row for an item-info view: a name string, a value string and a visibility flag.
 * Each is kept in an EZData.Property that is exposed for binding and wrapped by a plain get/set
 * property.
 */
namespace ZenteDex.GameContext
{
    public class CDItemInfoBuffSlot : EZData.Context
    {
        #region Porperty
        readonly EZData.Property<string> _privateBuffNameProperty = new EZData.Property<string>();
        public EZData.Property<string> BuffNameProperty { get { return _privateBuffNameProperty; } }
        public string BuffName
        {
            get { return BuffNameProperty.GetValue(); }
            set { BuffNameProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateBuffValueProperty = new EZData.Property<string>();
        public EZData.Property<string> BuffValueProperty { get { return _privateBuffValueProperty; } }
        public string BuffValue
        {
            get { return BuffValueProperty.GetValue(); }
            set { BuffValueProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateIsShowProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowProperty { get { return _privateIsShowProperty; } }
        public bool IsShow
        {
            get { return IsShowProperty.GetValue(); }
            set { IsShowProperty.SetValue(value); }
        }
        #endregion
        /// <summary>
        /// Sets all three fields in one call. Name and Value default to null, so
        /// SetItemBuffInfo(false) hides the row and also clears both texts.
        /// </summary>
        public void SetItemBuffInfo(bool IsShow, string Name = null, string Value = null)
        {
            this.IsShow = IsShow;
            this.BuffName = Name;
            this.BuffValue = Value;
        }
    }
}
