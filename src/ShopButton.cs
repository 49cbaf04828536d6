/*
 * Handles clicks from a tk2d UI item for the shop, pause, character-upgrade, costume, power-up and
 * in-app purchase buttons. Most actions are chosen by the inspector-set type, but some are chosen
 * by the GameObject's name (Close, Exit, Item1-3, Retry, Menu, Next, Purchase). OnEnable
 * subscribes Clicked and the other handlers to the UI item, SaveSystem, IAP and the player
 * scroller, and OnDisable removes them. A coin purchase compares SaveSystem.TotalLooseChange with
 * a cost and then either subtracts the cost and grants the item, or opens a not-enough-coins
 * message box. A power-up purchase takes two clicks: the item button stores its choice in static
 * fields, and a separate Confirm button spends the coins later.
 */
using System;
using UnityEngine;

/// <summary>
/// One component serves many kinds of button, so a single Clicked call checks every branch in turn,
/// and most branches only forward to Game.game or SaveSystem. Shared state lives in a few static
/// fields: the selected character and the pending power-up purchase. Every ShopButton instance
/// reads and writes these fields.
/// </summary>
public class ShopButton : MonoBehaviour
{
    private void ButtonDown()
    {
    }

    /// <summary>
    /// The checks below are independent ifs rather than else-ifs. One click can run several blocks
    /// when both the type and the object name match, for example an object named Close whose type
    /// is Cancel. Only three paths end the method early: CloseShopInGame, and the disabled and
    /// tutorial cases of the Item1-3 slots.
    /// </summary>
    private void Clicked(tk2dUIItem clickedUIItem)
    {
        if (this.type == ShopButton.Type.Resume)
        {
            Game.ClosePauseScreen();
        }
        // Pause opens the pause screen only while the shop object is inactive. A pause click
        // during the shop does nothing in this block.
        if ((this.type == ShopButton.Type.Pause) && (!Game.game.shop.activeSelf))
        {
            Game.ActivatePauseScreen();
        }
        // Each of the three power-up buttons passes its own type to Game.ActivateButton, which
        // decides what that type does.
        if (((this.type == ShopButton.Type.PowerUpKeyboard) || (this.type == ShopButton.Type.PowerUpGolfCart)) || (this.type == ShopButton.Type.PowerUpDoubleJump))
        {
            Game.game.ActivateButton(this.type);
        }
        // In the main menu, the upgrade screen's GameControllerSelection is disabled while the
        // power-up shop is open and re-enabled here on close. These two blocks must stay paired,
        // or controller selection is left in the wrong state.
        if (this.type == ShopButton.Type.ClosePowerUpShop)
        {
            Game.game.ActivateButton(this.type);
            if (Game.game.inMainMenu)
            {
                Game.game.shopUpgrades.GetComponent<GameControllerSelection>().enabled = true;
            }
        }
        if (this.type == ShopButton.Type.OpenPowerUpShop)
        {
            Game.game.ActivateButton(this.type);
            if (Game.game.inMainMenu)
            {
                Game.game.shopUpgrades.GetComponent<GameControllerSelection>().enabled = false;
            }
        }
        // The outro is played on the GUIScreen two levels up, so the button must sit exactly two
        // levels under that screen. The return stops every later block from running for this
        // click.
        if (this.type == ShopButton.Type.CloseShopInGame)
        {
            base.transform.parent.parent.GetComponent<GUIScreen>().PlayOutro();
            Game.game.ActivateButton(this.type);
            return;
        }
        else if ((base.gameObject.name == "Close") || (base.gameObject.name == "Exit"))
        {
            // This block is chosen by name, whatever the type. It hides the grandparent when that
            // object is the hot dog shop and the direct parent otherwise, then resumes the game.
            // Each layout depends on where the button sits in the hierarchy.
            if (base.transform.parent.parent.gameObject.name == "HotDogGuyShop")
            {
                base.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                base.transform.parent.gameObject.SetActive(false);
            }
            Game.Resume();
            Game.game.ActivateButton(this.type);
        }
        // The Squirt animation runs only if the grandparent carries a GUIScreen. The press sound
        // plays either way.
        if (this.type == ShopButton.Type.SquirtButton)
        {
            if (base.transform.parent.parent.gameObject.GetComponent<GUIScreen>() != null)
            {
                base.transform.parent.parent.gameObject.GetComponent<GUIScreen>().Squirt();
            }
            AudioClip clip = Resources.Load("Audio/sfx_hotdogguy_mustardpress") as AudioClip;
            Game.game.PlayOneShotClip(clip);
        }
        // A Confirm button completes a power-up purchase only when the shared dirty flag is set.
        // The flag is set by one of the PurchasePowerUp buttons further down. With no pending
        // purchase, Confirm is forwarded to Game like any other button.
        if (this.type == ShopButton.Type.Confirm)
        {
            if (ShopButton.powerUpShopPurchaseIsDirty)
            {
                // Clearing the flag before granting means a repeated Confirm click goes to the
                // else branch instead of buying the bundle again.
                ShopButton.powerUpShopPurchaseIsDirty = false;
                AudioClip clip = Resources.Load("Audio/sfx_menus_iappurchased") as AudioClip;
                Game.game.PlayOneShotClip(clip);
                Game.game.CloseMessageBox();
                // powerupPurchaseType holds one value, so at most one of these nine blocks grants
                // anything. The balance is checked again at this point. If it has dropped below
                // the cost since the box opened, nothing is granted or subtracted, yet the
                // purchase sound has already played and the box has closed.
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpKeyboard3x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard3x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        // The bundle size matches the item suffix, 3, 15 or 50. For example,
                        // Keyboard15x with cost C and a balance B of at least C adds 15 keyboards
                        // and leaves B minus C. The grant is made before the coins are subtracted.
                        SaveSystem.AddToPowerup(3, "Keyboard");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpKeyboard15x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard15x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(15, "Keyboard");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpKeyboard50x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard50x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(50, "Keyboard");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpGolfCart3x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart3x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(3, "GolfCart");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpGolfCart15x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart15x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(15, "GolfCart");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpGolfCart50x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart50x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(50, "GolfCart");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpDoubleJump3x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump3x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(3, "DoubleJump");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpDoubleJump15x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump15x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(15, "DoubleJump");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
                if (powerupPurchaseType == ShopButton.Type.PurchasePowerUpDoubleJump50x)
                {
                    int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump50x");
                    if (SaveSystem.TotalLooseChange() >= costForItem)
                    {
                        SaveSystem.AddToPowerup(50, "DoubleJump");
                        SaveSystem.SubtractFromLooseChange(costForItem);
                    }
                }
            }
            else
            {
                Game.game.ActivateButton(this.type);
            }
        }
        // Cancel drops a pending power-up purchase and closes its box only when one is pending.
        // The type is forwarded to Game in every case.
        if (this.type == ShopButton.Type.Cancel)
        {
            if (ShopButton.powerUpShopPurchaseIsDirty)
            {
                ShopButton.powerUpShopPurchaseIsDirty = false;
                Game.game.CloseMessageBox();
            }
            Game.game.ActivateButton(this.type);
        }
        // The three hot dog shop slots are recognised by object name, not type. Each slot's price
        // and item come from currentItemName, which Update sets from the slot's current type. The
        // disable flag lets a slot sell once until OnEnable clears it again.
        if ((this.gameObject.name == "Item1") || (this.gameObject.name == "Item2") || (this.gameObject.name == "Item3"))
        {
            if (this.disable)
            {
                return;
            }
            // In the tutorial shop the first click disables the slot and forwards the type without
            // charging anything.
            if (this.tutorialShop)
            {
                this.disable = true;
                Game.game.ActivateButton(this.type);
                return;
            }
            // The cost is looked up twice, once for the check and once for the subtraction. Both
            // lookups use the same key.
            if (SaveSystem.TotalLooseChange() >= SaveSystem.GetCostForItem(this.currentItemName))
            {
                // disable is set before the coins are spent, so later clicks on this slot stop at
                // the early return until the shop is enabled again.
                this.disable = true;
                SaveSystem.SubtractFromLooseChange(SaveSystem.GetCostForItem(this.currentItemName));
                // The Squirt bool is set on the animator of the grandparent's GUIScreen, and only
                // when that screen and its animator both exist.
                if ((base.transform.parent.parent.gameObject.GetComponent<GUIScreen>() != null) && (base.transform.parent.parent.gameObject.GetComponent<GUIScreen>().animator != null))
                {
                    base.transform.parent.parent.gameObject.GetComponent<GUIScreen>().animator.GetComponent<Animator>().SetBool("Squirt", true);
                }
                // A costume purchase unlocks costume number 3 for the name that Update chose
                // through GetMysteryCharacterCostumeToPurchase.
                if (this.type == ShopButton.Type.CostumePurchase)
                {
                    SaveSystem.UnlockCharacterCostume(this.currentCostumeName, 3);
                }
                Game.game.ActivateButton(this.type);
                SaveSystem.UnlockAchievementId(SaveSystem.RSGT_strangesausage);
            }
            else
            {
                string str = Language.Get("To_IAP_Screen_NotEnoughCoins");
                if (this.type == ShopButton.Type.PopsBox)
                {
                    str = Language.Get("To_IAP_Screen_NotEnoughCoins");
                }
                if (this.type == ShopButton.Type.CostumePurchase)
                {
                    str = Language.Get("To_IAP_Screen_NotEnoughCoins");
                }
                // The not-enough-coins box shows the slot's cost. The item placeholder copies this
                // button's current sprite name. The head overlay is shown only when
                // costumeSpriteHead is active, and Update activates it only for a costume
                // purchase.
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), str, SaveSystem.GetCostForItem(this.currentItemName), Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.GetComponent<tk2dSprite>().SetSprite(base.gameObject.GetComponent<tk2dSprite>().CurrentSprite.name);
                if (this.costumeSpriteHead.activeSelf)
                {
                    Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolderHead.SetActive(true);
                    Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolderHead.GetComponent<tk2dSprite>().SetSprite(this.costumeSpriteHead.GetComponent<tk2dSprite>().CurrentSprite.name);
                }
                else
                {
                    Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolderHead.SetActive(false);
                }
            }
        }
        // The character name comes from unlockCharacterType each time, so it does not depend on
        // the object's name. If the character is affordable but already unlocked, nothing is
        // charged and nothing plays.
        if (this.type == ShopButton.Type.CharacterUnlock)
        {
            this.characterName = Player.TypeToUpperCaseName(this.unlockCharacterType);
            int costForCharacter = SaveSystem.GetCostForCharacter(this.characterName);
            if (SaveSystem.TotalLooseChange() >= costForCharacter)
            {
                if (!SaveSystem.CheckCharacterUnlocked(this.characterName))
                {
                    SaveSystem.SubtractFromLooseChange(costForCharacter);
                    SaveSystem.UnlockCharacter(this.characterName);
                    PlayerUpgrade.isDirty = true;
                    AudioClip clip = Resources.Load("Audio/sfx_menus_unlockcharacter") as AudioClip;
                    SoundManager.PlaySFX(clip, Game.sfxVolume);
                    // The voice clip path is built from the character name. A name "Abc" loads
                    // "Audio/Abc/sfx_abc_taggedin1".
                    AudioClip voiceClip = Resources.Load("Audio/" + this.characterName + "/sfx_" + this.characterName.ToLower() + "_taggedin1") as AudioClip;
                    SoundManager.PlaySFX(voiceClip, Game.sfxVolume);
                }
            }
            else
            {
                // The item placeholder is hidden before the box opens, and the character's model
                // is shown in its place.
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), SaveSystem.GetCostForCharacter(this.characterName), Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdateModelPlaceHolder(this.playerModel);
            }
        }
        // This is the first of two steps. When the bundle is affordable, no coins move here. The
        // button sets the static dirty flag, stores its type in powerupPurchaseType and opens a
        // Cancel/Confirm box. The static fields are how a different instance, the Confirm button,
        // learns what to buy.
        if (this.type == ShopButton.Type.PurchasePowerUpKeyboard3x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard3x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_Keyboards3x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("Keyboard", 3);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpKeyboard3x;
            }
            else
            {
                // When the bundle is unaffordable, the get-more-coins box opens with the power-up
                // placeholder, and the dirty flag and pending type are left as they were.
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("Keyboard", 3);
            }
        }
        // Same two-step flow, for a bundle of 15 keyboards.
        if (this.type == ShopButton.Type.PurchasePowerUpKeyboard15x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard15x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_Keyboards15x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("Keyboard", 15);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpKeyboard15x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("Keyboard", 15);
            }
        }
        // Same two-step flow, for a bundle of 50 keyboards.
        if (this.type == ShopButton.Type.PurchasePowerUpKeyboard50x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard50x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_Keyboards50x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("Keyboard", 50);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpKeyboard50x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("Keyboard", 50);
            }
        }
        // Golf cart bundles follow the same pattern with the "GolfCart" placeholder kind and
        // counts of 3, 15 and 50.
        if (this.type == ShopButton.Type.PurchasePowerUpGolfCart3x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart3x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_GolfCarts3x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("GolfCart", 3);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpGolfCart3x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("GolfCart", 3);
            }
        }
        if (this.type == ShopButton.Type.PurchasePowerUpGolfCart15x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart15x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_GolfCarts15x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("GolfCart", 15);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpGolfCart15x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("GolfCart", 15);
            }
        }
        if (this.type == ShopButton.Type.PurchasePowerUpGolfCart50x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart50x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_GolfCarts50x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("GolfCart", 50);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpGolfCart50x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("GolfCart", 50);
            }
        }
        // Double jump bundles follow the same pattern with the "DoubleJump" placeholder kind.
        if (this.type == ShopButton.Type.PurchasePowerUpDoubleJump3x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump3x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_DoubleJumps3x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("DoubleJump", 3);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpDoubleJump3x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("DoubleJump", 3);
            }
        }
        if (this.type == ShopButton.Type.PurchasePowerUpDoubleJump15x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump15x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_DoubleJumps15x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("DoubleJump", 15);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpDoubleJump15x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("DoubleJump", 15);
            }
        }
        if (this.type == ShopButton.Type.PurchasePowerUpDoubleJump50x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump50x");
            if (SaveSystem.TotalLooseChange() >= costForItem)
            {
                ShopButton.powerUpShopPurchaseIsDirty = true;
                Game.game.ActivateMessageBox(Language.Get("PowerUp_Purchase_Header"), Language.Get("PowerUps_Confirm_DoubleJumps50x"), costForItem, Game.MessageBoxType.MessageBoxCancelConfirm);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("DoubleJump", 50);
                ShopButton.powerupPurchaseType = ShopButton.Type.PurchasePowerUpDoubleJump50x;
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForItem, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(true);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdatePowerUpPlaceHolder("DoubleJump", 50);
            }
        }
        // These three buttons are recognised by object name and passed to Game with whatever type
        // they carry.
        if ((base.gameObject.name == "Retry") || ((base.gameObject.name == "Menu") || (base.gameObject.name == "Next")))
        {
            Game.game.ActivateButton(this.type);
        }
        if (this.type == ShopButton.Type.NextScreen)
        {
            Game.game.ActivateButton(this.type);
        }
        if (this.type == ShopButton.Type.NextPopsBox)
        {
            Game.game.ActivateButton(this.type);
        }
        // NextPlayer steps forward through ScoreSystem.CharacterNames and wraps to 0 after the
        // last entry. If the target is locked, it takes the first unlocked index after it, or 0
        // when none is found. Example with five names and the current one at 1: index 2 and index
        // 3 are locked and index 4 is unlocked, so the result is 4.
        if (this.type == ShopButton.Type.NextPlayer)
        {
            int index = ScoreSystem.IndexForCharacter(CurrentCharacterName) + 1;
            if (index > (ScoreSystem.CharacterNames.Length - 1))
            {
                index = 0;
            }
            index = Mathf.Min(ScoreSystem.CharacterNames.Length - 1, index);
            if (!SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[index]))
            {
                int nextUnlocked = 0;
                for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
                {
                    if ((SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[i]) && (i > nextUnlocked)) && (i > index))
                    {
                        nextUnlocked = i;
                        break;
                    }
                }
                index = nextUnlocked;
            }
            CurrentCharacterName = ScoreSystem.CharacterNames[index];
            // The model is taken from the scroller child whose name equals the chosen character.
            // The scroller's children must therefore be named after the characters and carry a
            // ShopButton.
            foreach (Transform child in Game.game.shopPlayerScroller.GetComponent<tk2dUIScrollableArea>().contentContainer.transform)
            {
                if (child.gameObject.name == CurrentCharacterName)
                {
                    this.playerModel = child.gameObject.GetComponent<ShopButton>().playerModel;
                    if (this.playerModel != null)
                    {
                        Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().playerModel = this.playerModel;
                    }
                }
            }
            // forceRelayout is set before UpdateLabels so the upgrade screen lays itself out for
            // the newly selected character.
            PlayerUpgrade.forceRelayout = true;
            Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().UpdateLabels();
            Game.game.ActivateShopPlayerUpgrade();
            AudioClip clip = Resources.Load("Audio/sfx_menus_upgradescreen_scroll") as AudioClip;
            SoundManager.PlaySFX(clip, Game.sfxVolume);
        }
        // PreviousPlayer steps back one place. Below 0 it wraps to the highest unlocked index.
        // Otherwise, if the target is locked, it searches downward for an unlocked index. Both
        // searches accept only indices above 0 and fall back to 0. Example: at index 0 with only
        // index 3 unlocked above 0, the result is 3. At index 3, with index 2 locked and index 1
        // unlocked, the result is 1.
        if (this.type == ShopButton.Type.PreviousPlayer)
        {
            int index = ScoreSystem.IndexForCharacter(CurrentCharacterName) - 1;
            if (index < 0)
            {
                int lastUnlocked = 0;
                for (int j = ScoreSystem.CharacterNames.Length - 1; j >= 0; j--)
                {
                    if (SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[j]) && (j > lastUnlocked))
                    {
                        lastUnlocked = j;
                        break;
                    }
                }
                index = lastUnlocked;
            }
            else
            {
                index = Mathf.Max(0, index);
                if (!SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[index]))
                {
                    int previousUnlocked = 0;
                    for (int k = index; k >= 0; k--)
                    {
                        if (SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[k]) && (k > previousUnlocked))
                        {
                            previousUnlocked = k;
                            break;
                        }
                    }
                    index = previousUnlocked;
                }
            }
            CurrentCharacterName = ScoreSystem.CharacterNames[index];
            foreach (Transform child in Game.game.shopPlayerScroller.GetComponent<tk2dUIScrollableArea>().contentContainer.transform)
            {
                if (child.gameObject.name == CurrentCharacterName)
                {
                    this.playerModel = child.gameObject.GetComponent<ShopButton>().playerModel;
                    if (this.playerModel != null)
                    {
                        Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().playerModel = this.playerModel;
                    }
                }
            }
            PlayerUpgrade.forceRelayout = true;
            Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().UpdateLabels();
            Game.game.ActivateShopPlayerUpgrade();
            AudioClip clip = Resources.Load("Audio/sfx_menus_upgradescreen_scroll") as AudioClip;
            SoundManager.PlaySFX(clip, Game.sfxVolume);
        }
        // On a costume button, costumeNumber is 1-based and pages are 0-based, so costume 1 maps
        // to page 0. The message box opens only when the costume is locked and its page is already
        // showing. Only costumes 3 and 4 have a box text, but the model placeholder is updated for
        // any locked costume.
        if (this.type == ShopButton.Type.ScrollToObject)
        {
            Scroller pageScroller = this.scroller.transform.gameObject.GetComponent<Scroller>();
            if (base.transform.gameObject.GetComponent<UpgradeCostume>() != null)
            {
                this.scrollerIndex = base.transform.gameObject.GetComponent<UpgradeCostume>().costumeNumber - 1;
                if (((pageScroller.CurrentPage() == this.scrollerIndex) && !SaveSystem.CheckCharacterCostumeUnlocked(CurrentCharacterName, base.transform.gameObject.GetComponent<UpgradeCostume>().costumeNumber)))
                {
                    Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                    if (base.transform.gameObject.GetComponent<UpgradeCostume>().costumeNumber == 3)
                    {
                        Game.game.ActivateMessageBox("hidden costume", "try visiting the hot dog guy's shop or opening surprise boxes!", 0, Game.MessageBoxType.MessageBoxConfirmUnlockAllCostumes);
                    }
                    if (base.transform.gameObject.GetComponent<UpgradeCostume>().costumeNumber == 4)
                    {
                        Game.game.ActivateMessageBox("bonus costume", "free with any purchase!", 0, Game.MessageBoxType.MessageBoxConfirmUnlockAllCostumes);
                    }
                    GameObject playerModelUpdated = base.transform.gameObject.GetComponent<UpgradeCostume>().playerModelUpdated;
                    if (playerModelUpdated != null)
                    {
                        Game.game.shopMessageBox.GetComponent<MessageBox>().UpdateModelPlaceHolder(playerModelUpdated);
                    }
                    else
                    {
                        Debug.Log("player model null");
                    }
                }
            }
            // A click while the scroller's swipe speed is 5 or more does not change page. This
            // separates taps from swipes.
            if ((Mathf.Abs(this.scroller.swipeCurrVelocity) < 5f) && (pageScroller.CurrentPage() != this.scrollerIndex))
            {
                pageScroller.ScrollToPage(this.scrollerIndex);
            }
        }
        // The first click on a character that is off its page scrolls to it. A click on the
        // character already centred opens its upgrades if it is unlocked. If it is locked and was
        // not unlocked by purchase, the click shows the collect-more message. A locked character
        // that was unlocked by purchase gets no action here.
        if (this.type == ShopButton.Type.UpgradeCharacter)
        {
            Scroller pageScroller = Game.game.shopPlayerScroller.GetComponent<Scroller>();
            if (Mathf.Abs(this.scroller.swipeCurrVelocity) < 5f)
            {
                if (pageScroller.CurrentPage() != this.scrollerIndex)
                {
                    pageScroller.ScrollToPage(this.scrollerIndex);
                }
                else if (SaveSystem.CheckCharacterUnlocked(this.characterName))
                {
                    Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().playerModel = this.playerModel;
                    CurrentCharacterName = this.characterName;
                    PlayerUpgrade.forceRelayout = true;
                    Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().UpdateLabels();
                    Game.game.ActivateShopPlayerUpgrade();
                    // Controller selection on the upgrade list and the game over screen is turned
                    // off while the player upgrades are open. ClosePlayerUpgrades turns both back
                    // on.
                    Game.game.shopUpgrades.GetComponent<GameControllerSelection>().enabled = false;
                    if (Game.game.gameOverScreen != null)
                    {
                        Game.game.gameOverScreen.GetComponent<GameControllerSelection>().enabled = false;
                    }
                }
                else if (!SaveSystem.CharacterUnlockedThroughPurchase(this.characterName))
                {
                    Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                    Game.game.ActivateMessageBox("collect more portals!", "you need to collect more portals to unlock this character", 0, Game.MessageBoxType.MessageBoxConfirmUnlockAllChars);
                    Game.game.shopMessageBox.GetComponent<MessageBox>().UpdateModelPlaceHolder(this.playerModel);
                }
            }
        }
        // This block acts only when a main menu exists and its upgrade shop is showing. It swaps
        // the shop and its scroller for the title screen.
        if (((this.type == ShopButton.Type.CloseMainMenuUpgradeShop) && (MainMenu.menu != null)) && MainMenu.menu.UpgradeShop.activeSelf)
        {
            MainMenu.menu.UpgradeShop.SetActive(false);
            MainMenu.menu.UpgradeShopScroller.SetActive(false);
            MainMenu.menu.titleScreen.SetActive(true);
        }
        if (this.type == ShopButton.Type.ClosePlayerUpgrades)
        {
            Game.game.ActivateButton(this.type);
            if (Game.game.gameOverScreen != null)
            {
                Game.game.gameOverScreen.GetComponent<GameControllerSelection>().enabled = true;
            }
            Game.game.shopUpgrades.GetComponent<GameControllerSelection>().enabled = true;
        }
        // The cost is looked up with upgradeLevel - 1, while the unlock uses upgradeLevel itself.
        // For upgradeLevel 2, the cost comes from index 1 and level 2 is unlocked. The unlock and
        // the achievement happen before the coins are subtracted.
        if ((this.type == ShopButton.Type.Upgrade1) && (base.gameObject.name == "UnlockButton"))
        {
            int upgradeCostFor = SaveSystem.GetUpgradeCostFor(CurrentCharacterName, this.upgradeLevel - 1);
            if (SaveSystem.TotalLooseChange() >= upgradeCostFor)
            {
                SaveSystem.UnlockLevelUpgrade(CurrentCharacterName, this.upgradeLevel);
                SaveSystem.UnlockAchievementId(SaveSystem.RSGT_strongjohns);
                SaveSystem.SubtractFromLooseChange(upgradeCostFor);
                PlayerUpgrade.isDirty = true;
                Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().ShowCharacterUpgradeText();
                AudioClip clip = Resources.Load("Audio/sfx_menus_levelup") as AudioClip;
                SoundManager.PlaySFX(clip, Game.sfxVolume);
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), upgradeCostFor, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                Game.game.shopMessageBox.GetComponent<MessageBox>().UpdateModelPlaceHolder(this.playerModel);
            }
        }
        // Chosen by object name: it closes the message box and marks the upgrade screen for
        // refresh.
        if (base.gameObject.name == "Purchase")
        {
            Game.game.CloseMessageBox();
            PlayerUpgrade.isDirty = true;
        }
        if (this.type == ShopButton.Type.ShowUpgrades)
        {
            Game.game.ActivateShop();
        }
        // Any open message box is closed before the IAP screen opens. In the main menu, the
        // upgrade list's controller selection stays off until CloseIAP turns it back on.
        if (this.type == ShopButton.Type.OpenIAP)
        {
            Game.game.CloseMessageBox();
            Game.game.ActivateIAP();
            if (Game.game.inMainMenu)
            {
                Game.game.shopUpgrades.GetComponent<GameControllerSelection>().enabled = false;
            }
        }
        if (this.type == ShopButton.Type.CloseIAP)
        {
            Game.game.ActivateButton(this.type);
            if (Game.game.inMainMenu)
            {
                Game.game.shopUpgrades.GetComponent<GameControllerSelection>().enabled = true;
            }
        }
        if (this.type == ShopButton.Type.CloseSettings)
        {
            Game.game.ActivateButton(this.type);
        }
        if (this.type == ShopButton.Type.OpenSettings)
        {
            Game.game.ActivateButton(this.type);
        }
        // A skip only checks the balance here. This method subtracts no coins for a skip, so the
        // charge must happen in Game's handling of the type.
        if (this.type == ShopButton.Type.Skip)
        {
            int costForLevelSkip = SaveSystem.GetCostForLevelSkip();
            if (SaveSystem.TotalLooseChange() >= costForLevelSkip)
            {
                Game.game.ActivateButton(this.type);
            }
            else
            {
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), costForLevelSkip, Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
            }
        }
        // Equipping writes both the equipped costume and the has-equipped record, then scrolls to
        // page currentCostume - 1. For example, costume 2 shows page 1.
        if (this.type == ShopButton.Type.EquipCostume)
        {
            SaveSystem.SetCostumeEquipped(CurrentCharacterName, this.currentCostume);
            SaveSystem.SetHasEquippedCostume(CurrentCharacterName, this.currentCostume);
            PlayerUpgrade.updateEquippedCostume = true;
            PlayerUpgrade.isDirty = true;
            SaveSystem.UnlockAchievementId(SaveSystem.RSGT_dascoolest);
            if (this.exclamationMark != null)
            {
                this.exclamationMark.SetActive(false);
            }
            this.scrollerIndex = this.currentCostume - 1;
            Scroller pageScroller = this.scroller.transform.gameObject.GetComponent<Scroller>();
            if (pageScroller.CurrentPage() != this.scrollerIndex)
            {
                pageScroller.ScrollToPage(this.scrollerIndex);
            }
        }
        // Coins are spent only when the costume is affordable and still locked. The
        // not-enough-coins path reads UpgradeCostume from the grandparent, so the button must sit
        // two levels under that component.
        if (this.type == ShopButton.Type.UnlockCostume)
        {
            if (SaveSystem.TotalLooseChange() >= SaveSystem.GetCostumeCostFor(CurrentCharacterName, this.currentCostume))
            {
                if (!SaveSystem.CheckCharacterCostumeUnlocked(CurrentCharacterName, this.currentCostume))
                {
                    SaveSystem.SubtractFromLooseChange(SaveSystem.GetCostumeCostFor(CurrentCharacterName, this.currentCostume));
                    SaveSystem.UnlockCharacterCostume(CurrentCharacterName, this.currentCostume);
                    PlayerUpgrade.isDirty = true;
                    if (this.exclamationMark != null)
                    {
                        this.exclamationMark.SetActive(false);
                    }
                    AudioClip clip = Resources.Load("Audio/sfx_menus_unlockcharacter") as AudioClip;
                    SoundManager.PlaySFX(clip, Game.sfxVolume);
                }
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), SaveSystem.GetCostumeCostFor(CurrentCharacterName, this.currentCostume), Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
                GameObject playerModelToBeUpdated = base.transform.parent.parent.gameObject.GetComponent<UpgradeCostume>().playerModelUpdated;
                if (playerModelToBeUpdated != null)
                {
                    Game.game.shopMessageBox.GetComponent<MessageBox>().UpdateModelPlaceHolder(playerModelToBeUpdated);
                }
                else
                {
                    Debug.Log("player model null");
                }
            }
        }
        // A non-consumable product that is already owned only shows the already-purchased box. A
        // purchase starts only when the button is not disabled, has an identifier, no loading
        // screen is up, and the network is reachable. The loading screen stays up until
        // OnProvideContent or OnFailedTransaction hides it, and while it is up a second purchase
        // is refused.
        if (this.type == ShopButton.Type.ConfirmIAP)
        {
            Debug.Log("Check purchased product " + SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier) + " is consumable " + this.isConsumable);
            if (SaveSystem.CheckPurchasedProduct(SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier)) && !this.isConsumable)
            {
                Game.game.ActivateMessageBox(Language.Get("Already_Purchased_Header"), Language.Get("Already_Purchased"), 0, Game.MessageBoxType.MessageBoxConfirm);
            }
            else if (!this.disable && ((this.iapProductIdentifier != null) && !Game.game.loadingScreen.activeSelf))
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    IAP.PurchaseProduct(SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier));
                    Game.game.purchaseIAPDirty = true;
                    Game.game.loadingScreen.SetActive(true);
                }
                else
                {
                    Game.game.ShowNoInternetConnectionMessage();
                }
            }
        }
        // The order matters: Game activates the pop box screen, then a reward is rolled for this
        // object, and only then is the remaining count refreshed.
        if (this.type == ShopButton.Type.PopsBoxOpen)
        {
            Game.game.ActivateButton(ShopButton.Type.PopsBoxOpen);
            Game.game.RandomizePopsBoxRewardWithObject(base.gameObject);
            Game.game.popsBoxScreen.GetComponent<PopsBoxScreen>().UpdatePopsBoxCount();
        }
        // Each repurchase costs popsBoxRepurchaseCount times the base price. With a base price of
        // 50, the first costs 50, the count becomes 2 and the label shows 100. The count belongs
        // to this instance and starts at 1.
        if (this.type == ShopButton.Type.PopsBoxPurchase)
        {
            if (SaveSystem.TotalLooseChange() >= (this.popsBoxRepurchaseCount * SaveSystem.GetCostForItem("PopsBoxRePurchase")))
            {
                SaveSystem.SubtractFromLooseChange(this.popsBoxRepurchaseCount * SaveSystem.GetCostForItem("PopsBoxRePurchase"));
                SaveSystem.AddToTotalPopsBox(1);
                Game.game.popsBoxScreen.GetComponent<PopsBoxScreen>().UpdatePopsBoxCount();
                Game.game.ActivateButton(ShopButton.Type.NextPopsBox);
                this.popsBoxRepurchaseCount++;
                this.priceText.GetComponent<tk2dTextMesh>().text = (this.popsBoxRepurchaseCount * SaveSystem.GetCostForItem(this.currentItemName)).ToString();
                this.priceText.GetComponent<tk2dTextMesh>().Commit();
            }
            else
            {
                Game.game.shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
                Game.game.ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), this.popsBoxRepurchaseCount * SaveSystem.GetCostForItem("PopsBoxRePurchase"), Game.MessageBoxType.MessageBoxCancelGetMoreCoins);
            }
        }
    }

    /// <summary>
    /// Called through SaveSystem.OnCharacterUnlockedEvent, which OnEnable subscribes only on
    /// UpgradeCharacter buttons that found a model. The object's name is the character key. An
    /// unlocked character gets a tint of zero alpha and a level label, with "#" in the localized
    /// template replaced by the level. A locked one gets opaque black and an empty label.
    /// </summary>
    private void OnCharacterUnlock(string name)
    {
        if ((this.type == ShopButton.Type.UpgradeCharacter) && this.playerModel)
        {
            if (SaveSystem.CheckCharacterUnlocked(base.name))
            {
                this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
                string str = Language.Get("Level_Lvl");
                str = str.Replace("#", SaveSystem.GetLevelFor(base.name).ToString());
                this.playerLevel.text = str;
                this.playerLevel.Commit();
                // Only the button for the character that was just unlocked shows its exclamation
                // mark, and exclamationMark must be assigned on such a button.
                if (name == base.name)
                {
                    this.exclamationMark.SetActive(true);
                }
                if (this.nameLabel != null)
                {
                    this.nameLabel.SetActive(true);
                }
                if (this.unlockGroup != null)
                {
                    this.unlockGroup.SetActive(false);
                }
            }
            else
            {
                this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
                this.playerLevel.text = string.Empty;
                this.playerLevel.Commit();
                if (this.nameLabel != null)
                {
                    this.nameLabel.SetActive(false);
                }
                if (this.unlockGroup != null)
                {
                    this.unlockGroup.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// This undoes OnEnable under the same conditions, so repeated enable and disable cycles do not
    /// stack handlers. Removing a delegate that was never added is a no-op for C# events, so the
    /// wider playerModel check is harmless. Delegates created from the same target and method
    /// compare equal, so each removal matches the earlier addition.
    /// </summary>
    private void OnDisable()
    {
        this.uiItem.OnDown -= new System.Action(this.ButtonDown);
        this.uiItem.OnClickUIItem -= new Action<tk2dUIItem>(this.Clicked);
        SaveSystem.OnResetData -= new Action<int>(this.OnResetData);
        if ((this.type == ShopButton.Type.ConfirmIAP) || (this.type == ShopButton.Type.UpgradeCharacter))
        {
            IAP.OnProvideContent -= new Action<string>(this.OnProvideContent);
            IAP.OnFailedTransaction -= new Action<string>(this.OnFailedTransaction);
        }
        if ((this.type == ShopButton.Type.UpgradeCharacter) && (Game.game != null))
        {
            Game.game.shopPlayerScroller.GetComponent<Scroller>().OnPageChange -= new Action<int>(this.PageChange);
        }
        if (this.playerModel)
        {
            SaveSystem.OnCharacterUnlockedEvent -= new Action<string>(this.OnCharacterUnlock);
        }
    }

    /// <summary>
    /// Runs every time the object becomes active. It requires a tk2dUIItem on the same object and
    /// refreshes every label that depends on prices, ownership or unlock state.
    /// </summary>
    private void OnEnable()
    {
        this.uiItem = base.GetComponent<tk2dUIItem>();
        this.uiItem.OnDown += new Action(this.ButtonDown);
        this.uiItem.OnClickUIItem += new Action<tk2dUIItem>(this.Clicked);
        SaveSystem.OnResetData += new Action<int>(this.OnResetData);

        if ((this.type == ShopButton.Type.ConfirmIAP) || (this.type == ShopButton.Type.UpgradeCharacter))
        {
            IAP.OnProvideContent += new Action<string>(this.OnProvideContent);
            IAP.OnFailedTransaction += new Action<string>(this.OnFailedTransaction);
        }
        // The label shows the store's localized price. For a non-consumable product that is
        // already owned, the label switches to the localized "Enabled" text, a
        // LocalizedTk2dTextMesh is added if missing and given that key, and disable is set so
        // Clicked will not start a purchase.
        if ((this.type == ShopButton.Type.ConfirmIAP) && (this.iapProductIdentifier != null))
        {
            this.iapPriceText.GetComponent<tk2dTextMesh>().text = IAP.GetLocalizedPriceForProductIdentifier(SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier));
            this.iapPriceText.GetComponent<tk2dTextMesh>().Commit();
            if (!this.isConsumable && SaveSystem.CheckPurchasedProduct(SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier)))
            {
                if (this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>() == null)
                {
                    this.iapPriceText.AddComponent<LocalizedTk2dTextMesh>();
                }
                if (this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>() != null)
                {
                    this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>().keyValue = "Enabled";
                }
                this.iapPriceText.GetComponent<tk2dTextMesh>().text = Language.Get("Enabled");
                this.iapPriceText.GetComponent<tk2dTextMesh>().Commit();
                this.disable = true;
            }
        }
        // On UpgradeCharacter buttons the character key is the object's own name. Costume is
        // flagged dirty on the model whenever Game exists.
        if (this.type == ShopButton.Type.UpgradeCharacter)
        {
            this.characterName = base.name;
            if (Game.game != null)
            {
                Game.game.shopPlayerScroller.GetComponent<Scroller>().OnPageChange += new Action<int>(this.PageChange);
                if (this.playerModel != null)
                {
                    this.playerModel.GetComponent<Costume>().isDirty = true;
                }
            }
        }
        // Without an assigned scroller, the button uses the scroll area two levels up, the same
        // one whose swipe speed Clicked checks.
        if ((this.scroller == null) && (this.type == ShopButton.Type.UpgradeCharacter))
        {
            this.scroller = base.transform.parent.parent.gameObject.GetComponent<tk2dUIScrollableArea>();
        }
        // Price labels are set on every enable, so they follow cost changes made while the object
        // was hidden.
        if (this.type == ShopButton.Type.CharacterUnlock)
        {
            this.characterName = Player.TypeToUpperCaseName(this.unlockCharacterType);
            int costForCharacter = SaveSystem.GetCostForCharacter(this.characterName);
            this.priceText.GetComponent<tk2dTextMesh>().text = costForCharacter.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpKeyboard3x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard3x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpKeyboard15x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard15x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpKeyboard50x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpKeyboard50x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpGolfCart3x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart3x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpGolfCart15x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart15x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpGolfCart50x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpGolfCart50x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpDoubleJump3x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump3x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpDoubleJump15x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump15x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        if (this.type == ShopButton.Type.PurchasePowerUpDoubleJump50x)
        {
            int costForItem = SaveSystem.GetCostForItem("PurchasePowerUpDoubleJump50x");
            this.priceText.GetComponent<tk2dTextMesh>().text = costForItem.ToString();
            this.priceText.GetComponent<tk2dTextMesh>().Commit();
        }
        // The model and level label are found by child name under a child called "Group". If
        // several children share a name, the last one wins. The model's start position is recorded
        // when it is found.
        if (this.type == ShopButton.Type.UpgradeCharacter)
        {
            foreach (Transform child in base.transform)
            {
                if (child.gameObject.name == "Group")
                {
                    this.playerGroup = child;
                }
            }
            if (this.playerGroup != null)
            {
                foreach (Transform child in this.playerGroup)
                {
                    if (child.gameObject.name == "PlayerModel")
                    {
                        this.playerModel = child.gameObject;
                        this.playerModelStartPosition = this.playerModel.transform.localPosition;
                    }
                    if (child.gameObject.name == "Level")
                    {
                        this.playerLevel = child.gameObject.GetComponent<tk2dTextMesh>();
                    }
                }
            }
            // The unlock event is subscribed only when a model was found. That is also the
            // condition OnDisable uses to remove it.
            if (this.playerModel)
            {
                SaveSystem.OnCharacterUnlockedEvent += new Action<string>(this.OnCharacterUnlock);
                if (SaveSystem.CheckCharacterUnlocked(base.name))
                {
                    this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
                    string str = Language.Get("Level_Lvl");
                    str = str.Replace("#", SaveSystem.GetLevelFor(base.name).ToString());
                    this.playerLevel.text = str;
                    this.playerLevel.Commit();
                    if (this.nameLabel != null)
                    {
                        this.nameLabel.SetActive(true);
                    }
                    if (this.unlockGroup != null)
                    {
                        this.unlockGroup.SetActive(false);
                    }
                }
                else
                {
                    this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
                    this.playerLevel.text = string.Empty;
                    this.playerLevel.Commit();
                    if (this.nameLabel != null)
                    {
                        this.nameLabel.SetActive(false);
                    }
                    if (this.unlockGroup != null)
                    {
                        this.unlockGroup.SetActive(true);
                    }
                }
            }
        }
        // Re-enabling the three slots here gives each slot one purchase per showing of the shop.
        if ((base.gameObject.name == "Item1") || (base.gameObject.name == "Item2") || (base.gameObject.name == "Item3"))
        {
            this.disable = false;
        }
    }

    /// <summary>
    /// Ignores which product failed. Any ConfirmIAP button with an identifier hides the loading
    /// screen that Clicked showed.
    /// </summary>
    public void OnFailedTransaction(string productIdentifier)
    {
        if (((this.iapProductIdentifier != null) && (this.type == ShopButton.Type.ConfirmIAP)) && Game.game.loadingScreen.activeSelf)
        {
            Game.game.loadingScreen.SetActive(false);
        }
    }

    /// <summary>
    /// On a ConfirmIAP button, a delivered non-consumable matching this button's product switches
    /// the label to "Enabled" and disables the button. The loading screen is hidden for any
    /// delivered product. On an UpgradeCharacter button whose product maps to the
    /// unlock-all-characters product, the display is refreshed once the character reads as
    /// unlocked.
    /// </summary>
    public void OnProvideContent(string productIdentifier)
    {
        if (this.iapProductIdentifier != null)
        {
            if (this.type == ShopButton.Type.ConfirmIAP)
            {
                if ((productIdentifier == SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier)) && !this.isConsumable)
                {
                    if (this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>() == null)
                    {
                        this.iapPriceText.AddComponent<LocalizedTk2dTextMesh>();
                    }
                    if (this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>() != null)
                    {
                        this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>().keyValue = "Enabled";
                    }
                    this.iapPriceText.GetComponent<tk2dTextMesh>().text = Language.Get("Enabled");
                    this.iapPriceText.GetComponent<tk2dTextMesh>().Commit();
                    this.disable = true;
                }
                if (Game.game.loadingScreen.activeSelf)
                {
                    Game.game.loadingScreen.SetActive(false);
                }
            }
            if (((this.type == ShopButton.Type.UpgradeCharacter) && (SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier) == SaveSystem.ProdID_Unlock_All_Characters)) && SaveSystem.CheckCharacterUnlocked(base.name))
            {
                this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
                string str = Language.Get("Level_Lvl");
                str = str.Replace("#", SaveSystem.GetLevelFor(base.name).ToString());
                this.playerLevel.text = str;
                this.playerLevel.Commit();
                if (base.name == base.name)
                {
                    this.exclamationMark.SetActive(true);
                }
                if (this.nameLabel != null)
                {
                    this.nameLabel.SetActive(true);
                }
                if (this.unlockGroup != null)
                {
                    this.unlockGroup.SetActive(false);
                }
            }
        }
    }

    public void OnResetData(int number)
    {
    }

    /// <summary>
    /// The scroller raises this with the new page index. Each UpgradeCharacter button reacts only
    /// when that index equals its character's index in ScoreSystem, so the scroller pages must
    /// follow CharacterNames order. The unlock-all offer is shown only for a locked character, and
    /// the controller selection bracket moves to this button.
    /// </summary>
    private void PageChange(int current)
    {
        if ((this.type == ShopButton.Type.UpgradeCharacter) && (current == ScoreSystem.IndexForCharacter(this.characterName)))
        {
            if (!SaveSystem.CheckCharacterUnlocked(this.characterName))
            {
                Game.game.shopUpgrades.GetComponent<GUIScreen>().upgradeShopUnlockAllChars.SetActive(true);
            }
            else
            {
                Game.game.shopUpgrades.GetComponent<GUIScreen>().upgradeShopUnlockAllChars.SetActive(false);
            }
            if (Game.game.shopUpgrades != null)
            {
                Game.game.shopUpgrades.GetComponent<GameControllerSelection>().scrollerSelectionBracketCurrentObject = base.gameObject;
            }
            if (Game.game.gameOverScreen != null)
            {
                Game.game.gameOverScreen.GetComponent<GameControllerSelection>().scrollerSelectionBracketCurrentObject = base.gameObject;
            }
        }
    }

    /// <summary>
    /// The page is the button's local x divided by the page width, truncated toward zero. With a
    /// page width of 320, x 960 gives page 3 and x 500 gives page 1. The Scroller is taken from the
    /// grandparent, not from the scroller field.
    /// </summary>
    public void ScrollToThisItem()
    {
        if ((this.scroller != null) && (this.type == ShopButton.Type.UpgradeCharacter))
        {
            Scroller pageScroller = base.transform.parent.parent.gameObject.GetComponent<Scroller>();
            if (pageScroller)
            {
                int page = (int) (base.transform.localPosition.x / pageScroller.pageWidth);
                pageScroller.ScrollToPage(page);
            }
        }
    }

    /// <summary>
    /// Start runs once, after the first OnEnable. It repeats the IAP label and character model
    /// setup, but neither subscribes to the unlock event nor toggles unlockGroup.
    /// </summary>
    private void Start()
    {
        if ((this.type == ShopButton.Type.ConfirmIAP) && (this.iapProductIdentifier != null))
        {
            this.iapPriceText.GetComponent<tk2dTextMesh>().text = IAP.GetLocalizedPriceForProductIdentifier(SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier));
            this.iapPriceText.GetComponent<tk2dTextMesh>().Commit();
            if (!this.isConsumable && SaveSystem.CheckPurchasedProduct(SaveSystem.GetProductIAPIdentifierFromID(this.iapProductIdentifier)))
            {
                if (this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>() == null)
                {
                    this.iapPriceText.AddComponent<LocalizedTk2dTextMesh>();
                }
                if (this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>() != null)
                {
                    this.iapPriceText.GetComponent<LocalizedTk2dTextMesh>().keyValue = "Enabled";
                }
                this.iapPriceText.GetComponent<tk2dTextMesh>().text = Language.Get("Enabled");
                this.iapPriceText.GetComponent<tk2dTextMesh>().Commit();
                this.disable = true;
            }
        }
        if (this.type == ShopButton.Type.UpgradeCharacter)
        {
            foreach (Transform child in base.transform)
            {
                if (child.gameObject.name == "Group")
                {
                    this.playerGroup = child;
                }
            }
            if (this.playerGroup != null)
            {
                foreach (Transform child in this.playerGroup)
                {
                    if (child.gameObject.name == "PlayerModel")
                    {
                        this.playerModel = child.gameObject;
                        this.playerModelStartPosition = this.playerModel.transform.localPosition;
                    }
                    if (child.gameObject.name == "Level")
                    {
                        this.playerLevel = child.gameObject.GetComponent<tk2dTextMesh>();
                    }
                }
            }
            if (this.playerModel)
            {
                if (SaveSystem.CheckCharacterUnlocked(base.name))
                {
                    this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
                    string str = Language.Get("Level_Lvl");
                    str = str.Replace("#", SaveSystem.GetLevelFor(base.name).ToString());
                    this.playerLevel.text = str;
                    this.playerLevel.Commit();
                    if (this.nameLabel != null)
                    {
                        this.nameLabel.SetActive(true);
                    }
                }
                else
                {
                    this.playerModel.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
                    this.playerLevel.text = string.Empty;
                    this.playerLevel.Commit();
                    if (this.nameLabel != null)
                    {
                        this.nameLabel.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reconfiguration runs only on frames where type differs from previousType. previousType
    /// starts as None, the first enum value, so any other type is configured on the first Update,
    /// and changing type at runtime reconfigures the slot.
    /// </summary>
    private void Update()
    {
        if (this.previousType != this.type)
        {
            // GetMysteryCharacterCostumeToPurchase returns "None" when there is nothing to offer,
            // and the slot then becomes a PopsBox. Because the PopsBox check comes later in the
            // same pass, the slot is set up as a pop box in that frame, and previousType records
            // PopsBox.
            if (this.type == ShopButton.Type.CostumePurchase)
            {
                this.currentCostumeName = SaveSystem.GetMysteryCharacterCostumeToPurchase();
                if (this.currentCostumeName != "None")
                {
                    this.currentItemName = "CostumePurchase";
                    base.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_newcostume");
                    this.costumeSpriteHead.SetActive(true);
                    // The head sprite name ends with the lowercased costume name, so "Abc" selects
                    // the sprite ending in "_abc".
                    this.costumeSpriteHead.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_newcostume_" + this.currentCostumeName.ToLower());
                    this.priceText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostForItem(this.currentItemName).ToString();
                    this.priceText.GetComponent<tk2dTextMesh>().Commit();
                }
                else
                {
                    this.type = ShopButton.Type.PopsBox;
                }
            }

            if (this.type == ShopButton.Type.PopsBoxPurchase)
            {
                this.currentItemName = "PopsBoxRePurchase";
                // The repurchase price scales with the count, as it does in Clicked.
                this.priceText.GetComponent<tk2dTextMesh>().text = (this.popsBoxRepurchaseCount * SaveSystem.GetCostForItem(this.currentItemName)).ToString();
                this.priceText.GetComponent<tk2dTextMesh>().Commit();
            }
            if (this.type == ShopButton.Type.PopsBox)
            {
                this.currentItemName = "PopsBoxPurchase";
                base.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_popsbox");
                this.priceText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostForItem(this.currentItemName).ToString();
                this.priceText.GetComponent<tk2dTextMesh>().Commit();
                this.costumeSpriteHead.SetActive(false);
            }
            if (this.type == ShopButton.Type.SpeedIncrease)
            {
                this.currentItemName = "SpeedIncrease";
                base.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_speed");
                // In the tutorial shop the price label is hidden, because the tutorial slot is
                // handed out free by Clicked.
                if (this.tutorialShop)
                {
                    this.priceText.SetActive(false);
                }
                else
                {
                    this.priceText.SetActive(true);
                    this.priceText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostForItem(this.currentItemName).ToString();
                    this.priceText.GetComponent<tk2dTextMesh>().Commit();
                }
                this.costumeSpriteHead.SetActive(false);
            }
            if (this.type == ShopButton.Type.StrengthIncrease)
            {
                this.currentItemName = "StrengthIncrease";
                base.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_strength");
                if (this.tutorialShop)
                {
                    this.priceText.SetActive(false);
                }
                else
                {
                    this.priceText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostForItem(this.currentItemName).ToString();
                    this.priceText.GetComponent<tk2dTextMesh>().Commit();
                }
                this.costumeSpriteHead.SetActive(false);
            }
            if (this.type == ShopButton.Type.PickleShieldIncrease)
            {
                this.currentItemName = "PickleShieldIncrease";
                base.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_PickelShield");
                if (this.tutorialShop)
                {
                    this.priceText.SetActive(false);
                }
                else
                {
                    this.priceText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostForItem(this.currentItemName).ToString();
                    this.priceText.GetComponent<tk2dTextMesh>().Commit();
                }
                this.costumeSpriteHead.SetActive(false);
            }
            // Recording the type last means a type change made inside this pass, from
            // CostumePurchase to PopsBox, is not handled again next frame.
            this.previousType = this.type;
        }
    }

    /// <summary>
    /// Static and shared by every button. NextPlayer, PreviousPlayer and UpgradeCharacter set it,
    /// and the upgrade, costume and scroll branches read it as the character to act on.
    /// </summary>
    public static string CurrentCharacterName = "Mordecai";
    /// <summary>
    /// Its swipeCurrVelocity separates taps from swipes, and its Scroller component is used to
    /// change pages.
    /// </summary>
    public tk2dUIScrollableArea scroller;
    public static ShopButton.Type CurrentActiveType;
    /// <summary>
    /// Set from the object's name on UpgradeCharacter buttons and from unlockCharacterType on
    /// CharacterUnlock buttons.
    /// </summary>
    [HideInInspector] public string characterName;
    /// <summary>
    /// On UpgradeCharacter buttons this is found under Group/PlayerModel. NextPlayer and
    /// PreviousPlayer copy it from the matching scroller child.
    /// </summary>
    public GameObject playerModel;
    [HideInInspector] public Transform playerGroup;
    [HideInInspector] private tk2dTextMesh playerLevel;
    public Transform buttonBrackets;
    public Vector3 playerModelStartPosition;
    /// <summary>
    /// A 1-based costume number. Its page index is currentCostume - 1.
    /// </summary>
    [HideInInspector] public int currentCostume;
    /// <summary>
    /// Selects most of the behaviour in Clicked, OnEnable and Update. Update may change it at
    /// runtime from CostumePurchase to PopsBox.
    /// </summary>
    public ShopButton.Type type;
    public int upgradeLevel;
    /// <summary>
    /// A 0-based page on the associated Scroller.
    /// </summary>
    public int scrollerIndex;
    public GameObject priceText;
    public GameObject iapPriceText;
    /// <summary>
    /// A game-side ID that SaveSystem.GetProductIAPIdentifierFromID maps to the store identifier
    /// before any IAP call. When it is null, the IAP handling is skipped.
    /// </summary>
    public string iapProductIdentifier;
    /// <summary>
    /// When false, an owned product shows "Enabled" and cannot be bought again.
    /// </summary>
    public bool isConsumable;
    public GameObject exclamationMark;
    public GameObject costumeSpriteHead;
    /// <summary>
    /// Chosen in Update. The value "None" means there is no costume to sell.
    /// </summary>
    private string currentCostumeName;
    /// <summary>
    /// The SaveSystem cost key for the hot dog shop slots, set in Update from the current type.
    /// </summary>
    private string currentItemName;
    public GameObject unlockGroup;
    public Player.Type unlockCharacterType;
    public GameObject nameLabel;
    [HideInInspector] public bool tutorialShop;
    /// <summary>
    /// Static: set by a PurchasePowerUp button and consumed by whichever Confirm or Cancel button
    /// is clicked next.
    /// </summary>
    private static bool powerUpShopPurchaseIsDirty;
    /// <summary>
    /// The pending bundle that Confirm grants. It is only meaningful while the dirty flag is set.
    /// </summary>
    private static ShopButton.Type powerupPurchaseType = ShopButton.Type.PurchasePowerUpKeyboard3x;
    private ShopButton.Type previousType;
    /// <summary>
    /// Blocks repeat purchases on the Item1-3 slots and purchases on ConfirmIAP buttons for owned
    /// non-consumables.
    /// </summary>
    private bool disable;
    /// <summary>
    /// A multiplier on the pop box repurchase price. It goes up by one after each repurchase.
    /// </summary>
    [HideInInspector] public int popsBoxRepurchaseCount = 1;
    private tk2dUIItem uiItem;

    /// <summary>
    /// Unity stores enum fields as their integer values, so inserting or reordering members changes
    /// the type of every button already set in scenes and prefabs. New members belong at the end.
    /// </summary>
    public enum Type
    {
        None,
        CloseButton,
        SpeedIncrease,
        StrengthIncrease,
        JumpIncrease,
        PopsBox,
        MainMenu,
        Retry,
        Next,
        ShowUpgrades,
        CloseUpgrades,
        UpgradeCharacter,
        UpgradeCostume,
        Upgrade1,
        Upgrade2,
        Upgrade3,
        Upgrade4,
        Upgrade5,
        Cancel,
        Resume,
        Skip,
        NextScreen,
        PopsBoxOpen,
        CloseIAP,
        CloseSettings,
        OpenIAP,
        OpenSettings,
        NextCostume,
        PreviousCostume,
        EquipCostume,
        UnlockCostume,
        PreviousPlayer,
        NextPlayer,
        Confirm,
        ConfirmIAP,
        ScrollToObject,
        PickleShieldIncrease,
        CloseShopInGame,
        ShopButton,
        SquirtButton,
        CostumePurchase,
        PopsBoxPurchase,
        Pause,
        NextPopsBox,
        CharacterUnlock,
        ClosePowerUpShop,
        PurchasePowerUpKeyboard3x,
        PurchasePowerUpKeyboard15x,
        PurchasePowerUpKeyboard50x,
        PurchasePowerUpGolfCart3x,
        PurchasePowerUpGolfCart15x,
        PurchasePowerUpGolfCart50x,
        PurchasePowerUpDoubleJump3x,
        PurchasePowerUpDoubleJump15x,
        PurchasePowerUpDoubleJump50x,
        ClosePlayerUpgrades,
        OpenPowerUpShop,
        CloseMainMenuUpgradeShop,
        UnlockAllCharacters,
        PowerUpKeyboard,
        PowerUpGolfCart,
        PowerUpDoubleJump,
        UnlockAllLevels
    }
}
