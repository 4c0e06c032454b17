/// <summary>
/// Pack ids of the old combo panel (LibaoComboPanelUI), passed to BuyLibao. They are the current
/// packs that the old MM products match by price: SuperGoodyBags 30 = SuperUnlockBags,
/// BigGoodyBags 18 = ResourceBags, MysticalGoodyBags 0.1 = XinShouBags, and the 0.01 discount
/// bag the first-charge pack.
/// </summary>
public partial class MainSceneUI {
	public static class Libao {
		public static int DISCOUNT = LibaoAttribute.LIBAO_SHOUCHONG;
		public static int MYSTICAL = LibaoAttribute.LIBAO_XINSHOU;
		public static int BIG_GOODY = LibaoAttribute.LIBAO_RES;
		public static int SUPER = LibaoAttribute.LIBAO_SUPER;
	}
}
