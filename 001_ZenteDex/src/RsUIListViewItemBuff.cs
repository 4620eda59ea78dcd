/*
 * Fills one buff row with a name, the current value and a change marker, using colors from the
 * dress room window; Empty hides the row and resets it. Values are formatted by
 * RsUtil.GetBuffValueFormat with the buff's DBC_ValueFormatType entry.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIListViewItemBuff : RsUIListViewItem
{
    public UILabel     BuffName;
    public UILabel     BuffValue;

    public UILabel     ChangeValue;
    public UISprite    ChangeBg;

    public void SetBuffInfo(BuffValueInfo buff)
    {
        gameObject.SetActive(true);
        DBC_BuffDesc buffDesc = DBC_BuffDesc.GetData((int)buff.BuffDesc);
        DBC_ValueFormatType valueData = DBC_ValueFormatType.GetData((int)buffDesc.ValueFormat);
        
        BuffName.text = buffDesc.Desc;
        BuffValue.text = RsUtil.GetBuffValueFormat(valueData, buff.DefaultValue);
        // Any nonzero default value, negative included, uses the plus color.
        if (buff.DefaultValue != 0)
        {
            BuffValue.color = RsUIMode.WindowDressRoom.BuffPlusColor;
        }
        else
        {
            BuffValue.color = RsUIMode.WindowDressRoom.BuffZeroColor;
        }

        // When the format entry's Value is 1, the change is shown as a duration through
        // BuffChangeTime. The absolute value is used because the arrow carries the sign.
        string changeValue = (valueData.Value == 1) ? BuffChangeTime(Mathf.Abs(buff.ChangeValue)) : RsUtil.GetBuffValueFormat(valueData, Mathf.Abs(buff.ChangeValue));
        if(buff.ChangeValue != 0)
        {   //숫자 변경 있음.
            // A positive change shows an up arrow on the plus background, a negative one a down
            // arrow on the minus background; zero clears the text but keeps the previous
            // background color.
            if (buff.ChangeValue > 0)
            {   //버프 증가.
                ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgPlusColor;
                ChangeValue.text = string.Format("▲ {0}", changeValue);
            }
            else if(buff.ChangeValue < 0)
            {   //버프 감소.
                ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgMinusColor;
                ChangeValue.text = string.Format("▼ {0}", changeValue);
            }
        }
        else
        {   //숫자 변경 없음.
            ChangeValue.text = string.Empty;
        }
    }

    /// <summary>
    /// Picks the largest unit below the next threshold, using integer division, so 90 shows 1
    /// minute and 5400 shows 1 hour.
    /// </summary>
    private string BuffChangeTime(int Value)    //시간 계산.
    {
        if(Value < 60)
        {   //60초 미만 → 초로 표시.
            return string.Format("{0} {1}", Value.ToString(), RsString.Get(Ref_GameString.Time_Second));
        }
        else if (Value < 3600)
        {   //1시간 미만 → 분으로 표시.
            return string.Format("{0} {1}", (Value / 60).ToString(), RsString.Get(Ref_GameString.Time_Minute));
        }
        else if (Value < 86400)
        {   //24시간 미만 → 시간으로 표시.
            return string.Format("{0} {1}", (Value / 3600).ToString(), RsString.Get(Ref_GameString.Time_Hour));
        }
        else
        {   //24시간 이상 → 일로 표시.
            return string.Format("{0} {1}", (Value / 86400).ToString(), RsString.Get(Ref_GameString.Time_Day));
        }
    }

    //빈 슬롯.
    public void Empty()
    {
        // Hides the row, clears its texts and resets the change background to the zero color.
        gameObject.SetActive(false);
        BuffName.text = string.Empty;
        BuffValue.text = string.Empty;
        ChangeValue.text = string.Empty;
        ChangeBg.color = RsUIMode.WindowDressRoom.BuffBgZeroColor;
    }
}
