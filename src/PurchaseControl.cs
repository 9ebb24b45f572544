/*
 * Connects the game to the store through Unity IAP. Start registers a product for every character,
 * every costume suit and every priced item. OnClickBuy buys the product named in
 * GlobalObject.gPurchaseID, and ProcessPurchase reads the bought ID back to grant it, save and
 * report. Results reach the menu through eGameFlagPurchasingEnd, not as a return value.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// ストア連携。メニューが gPurchaseID に入れた商品を買い、結果をフラグ17で MenuControl に返す
/// （1 = 購入した、2 = 購入できなかった）。
/// </summary>
public class PurchaseControl : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Stays null until OnInitialized, including when initialization fails, and OnClickBuy then
	/// reports failure at once.
	/// </summary>
	private IStoreController controller;

	// メニューが作る商品IDで初期化する
	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		for( int i = 0; i < GlobalObject.gHoshikuiKindMax; i ++ ){
			// Numbers are 1-based and three digits: index 0 gives 001, which ProcessPurchase turns
			// back into index 0 with no-1.
			builder.AddProduct(string.Format("hk_jpn_character_{0:D3}_jalveren_hoshikui", i+1), ProductType.Consumable);
		}
		for( int i = 0; i < GlobalObject.gCostumeSuitKindMax; i ++ ){
			builder.AddProduct(string.Format("hk_jpn_costume_{0:D3}_jalveren_hoshikui", i+1), ProductType.Consumable);
		}
		// Covers indexes 0 to ItemAdRemoveID-1, which reaches the ad removal item at
		// ItemAdRemoveID-1 and stops there; items with a price of 0 get no product.
		for( int i = 0; i < GlobalObject.instance.ItemAdRemoveID; i ++ ){
			if( GlobalObject.instance.ItemPrice[i] != 0 ){
				builder.AddProduct(ItemProductID(i), ProductType.Consumable);
			}
		}
		UnityPurchasing.Initialize(this, builder);
	}

	// アイテムの商品ID（MenuControl.ConfirmItemBuying と同じ決め方）
	static string ItemProductID( int n ){
		if( n == GlobalObject.instance.ItemBottleID - 1 ){
			return string.Format("hk_jpn_bottling_{0:D3}_jalveren_hoshikui", GlobalObject.instance.ItemPower[n]);
		}
		if( n == GlobalObject.instance.ItemAdRemoveID - 1 ){
			return "hk_jpn_adremove_001_jalveren_hoshikui";
		}
		// Star candy IDs come from ItemPower, so two candies of equal power share one ID and
		// ProcessPurchase grants the lower index.
		return string.Format("hk_jpn_starcandy_{0:D3}_jalveren_hoshikui", GlobalObject.instance.ItemPower[n]);
	}

	// 課金ボタン
	public void OnClickBuy(){
		if( controller == null ){
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd, 2);
			return;
		}
		controller.InitiatePurchase(GlobalObject.gPurchaseID);
	}

	public void OnInitialized( IStoreController storeController, IExtensionProvider extensions ){
		controller = storeController;
	}

	public void OnInitializeFailed( InitializationFailureReason error ){
		Debug.Log("Store unavailable: " + error);
	}

	// 購入完了：★での購入と同じように付与して保存する
	public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs e ){
		string id = e.purchasedProduct.definition.id;
		// For hk_jpn_costume_004_..., part[2] is costume and part[3] is 004, so no is 4 and index
		// 3 is granted.
		string[] part = id.Split('_');		// hk_jpn_種類_番号_...
		int no = int.Parse(part[3]);
		if( part[2] == "character" ){
			GlobalObject.gGetHoshikui[no-1] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter) == 0 ){
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter, 1);
			}
		}
		else if( part[2] == "costume" ){
			GlobalObject.gGetCostumeSuit[no-1] = (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetHave;
			GlobalObject.GetCostumeSuit(no-1, GlobalObject.ECostumeGetStasus.eCostumeGetHave);
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet) == 0 ){
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet, 1);
			}
		}
		else {
			// ボトルと広告削除はアイテムIDで、こんぺいとうは効果量で商品IDが決まる
			for( int i = 0; i < GlobalObject.instance.ItemAdRemoveID; i ++ ){
				if( GlobalObject.instance.ItemPrice[i] != 0 && ItemProductID(i) == id ){
					GlobalObject.AddItem(i);
					break;
				}
			}
		}
		// Data is saved before the flag goes to 1, so the menu sees success only after the grant
		// is stored.
		GlobalObject.SaveGameData();
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd, 1);
		// Complete tells Unity IAP the purchase is delivered, so it is not handed to
		// ProcessPurchase again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed( Product product, PurchaseFailureReason reason ){
		Debug.Log("Purchase failed: " + reason);
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd, 2);
	}
}
