/*
 * One shop set's display data: resource names, names and descriptions in Korean, English and
 * Japanese, an int price, a sale rate, per-language flags, a show flag and a long date window.
 */
namespace ZenteDex.Network
{
    public class UserShopSetInfo
    {
        public int shopSetId;        
        public string bannerResName;
        public string iconResName;
        public string previewResName;
        public string name_Kor;
        public string name_Eng; 
        public string name_Jpn; 
        public string desc_Kor;
        public string desc_Eng;
        public string desc_Jpn;
        public int buyPriceType;
        public int buyPriceValue;
        public int saleRate;
        public int iconTag;
        public bool kor;
        public bool eng;
        public bool jpn;
        public bool show; 
        public long startDate;
        public long endDate;
    }
}
