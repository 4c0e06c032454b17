using UnityEngine;

/// <summary>
/// Level button that can sell a gift pack: LibaoPanel hands it the chosen pack, and it pays for
/// it the way LevelScene does, with the same "GUI|OnPaySuccess|" callback.
/// </summary>
public class InitBtn : MonoBehaviour {

    public void BuyLibao(int index) {
        string param = "GUI|OnPaySuccess|";
        if (index == LibaoAttribute.LIBAO_RES) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, param + "116", "");
        } else if (index == LibaoAttribute.LIBAO_SUPER) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, param + "115", "");
        } else if (index == LibaoAttribute.LIBAO_PETS) {
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, param + "119", "");
        }
    }
}
