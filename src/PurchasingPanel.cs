/*
 * Wait screen for a store purchase or restore.
 */
using UnityEngine;

public class PurchasingPanel : UIPanel {

   public tk2dTextMesh mainText;

   public override void Open()
   {
       // data must hold a PurchaseScreenType, or the cast throws; any value other than Purchasing
       // shows the restore text.
       PurchaseScreenType purchaseScreenType = (PurchaseScreenType) data;
       
       if(purchaseScreenType == PurchaseScreenType.Purchasing)
       {
           mainText.text = "PURCHASING IN PROGRESS";
       }
       else 
       {
           mainText.text = "RESTORING TRANSACTIONS";
       }
       base.Open();
   }
}
