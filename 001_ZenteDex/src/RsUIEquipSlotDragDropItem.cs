using UnityEngine;
using ZenteDex.GameContext;

using ZenteDex.Network;

// 체간편에서 갑옷 목걸이 등등의 아이템을 드레그하는경우.
// 아이템에 대한 ui및 애니메시연 처리는 catch 루틴을 타고 동일하게 처리되고. 옷에 대한 변화 처리는 이놈이 전담을 함.
public class RsUIEquipSlotDragDropItem: UIDragDropItem {
  public RsDBChar.eEquip EquipType;
  protected override void OnDragDropStart() {
    base.OnDragDropStart();
  }

  // 원본이 슬롯 아이템, 
  GameObject originalItem;

  /// <summary>
  /// Runs on the dragged copy, so the binding is removed here before it can hide the clone; the
  /// first original seen is kept as the home slot.
  /// </summary>
  protected override void OnClone(GameObject original) {
    base.OnClone(original);
    NguiVisibilityBinding comp = (NguiVisibilityBinding) GetComponent<NguiVisibilityBinding>();
    if (null != comp) {
      comp.enabled = false; // PostSpawn으로 관리Hide되는거 막기.
      DestroyImmediate(comp);
    }
    // The clone starts out as unequipped; release decides whether it is equipped again.
    SetItemEquip(false); // 복제위해 이벤트가 사라진것 으로 인해 탈착으로 간주
    if (null == originalItem) {
      originalItem = original;
    }
  }
  protected override void OnDragDropRelease(GameObject surface) {
    base.OnDragDropRelease(surface);
    
    // Dropping back onto the slot the original sits in counts as equipping; any other surface goes
    // through the dress room clear.
    if (originalItem.transform.parent.gameObject == surface) {
      // 놓은 위치가 갑옷창 이라면, 아이템 착요 처리. 
      SetItemEquip(true);
    } else {
      // 갑옷창이 아니면 어디에 놓던 탈착
      // 아치스에서도 착용하고자 하던 옷이 있는경우 옷을 제거함.
      // 옷이 없으면 그냥 지나침.
      if (RsUIMode.WindowDressRoom.EquipItemClear(EquipType)) {
        SetItemEquip(false); //착용x
      } else {
        SetItemEquip(true);
      }      
    }
  }


  /// <summary>
  /// Only clothes, hair and eye are tracked; other equip types change nothing.
  /// </summary>
  private void SetItemEquip(bool bEquip) {
    switch(EquipType) {
    case RsDBChar.eEquip.Clothes:
      CDEditMode.Get.EditCharactrEquip.IsEquipDress = bEquip;
      break;
    case RsDBChar.eEquip.Hair:
      CDEditMode.Get.EditCharactrEquip.IsEquipHair = bEquip;
      break;
    case RsDBChar.eEquip.Eye:
      CDEditMode.Get.EditCharactrEquip.IsEquipEye = bEquip;
      break;
    }
  }

}
