/*
 * Drives the ranger info panel of the main scene: equipment slot icons, the skill list popup, the
 * level-up price and button, buying locked rangers, swapping the previewed ranger and selling
 * equipment. Most methods read or write the shared SelectRanger, OriginalSelectRanger, MyData,
 * SelectEquipData and SeletEquipmentIndex fields, so the order of changes matters. Purchases
 * change MyData first, then refresh the currency labels and button states from it, and call
 * MyData.Save last so the saved data includes the change. Selling runs as a coroutine that reads
 * SelectEquipData, so the selection must be set before it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class MainScene : BaseScene, ITouchListener
{
	/// <summary>
	/// Redraws the five equipment slot icons of SelectRanger. Every slot is hidden first. Each slot
	/// with a positive item id then gets that item's icon. Finally, slots 3 to 5 beyond
	/// OpenSlotCount are forced visible with the "XButton" sprite, which replaces any item icon set
	/// above. Example: OpenSlotCount 1 leaves slot 3 to the item check and puts XButton in slots 4
	/// and 5.
	/// </summary>
	private void UpdateEquipmentSlotImage()
	{
		// Hiding first stops a slot that has emptied since the last call from keeping its old
		// icon.
		this.RangerInfoObjects.EquipmentSlot1.enabled = false;
		this.RangerInfoObjects.EquipmentSlot2.enabled = false;
		this.RangerInfoObjects.EquipmentSlot3.enabled = false;
		this.RangerInfoObjects.EquipmentSlot4.enabled = false;
		this.RangerInfoObjects.EquipmentSlot5.enabled = false;
		EquipItemDesc equipItemDesc = null;
		if (this.SelectRanger.RangerData.EquipItem1Id > 0)
		{
			// The description is looked up only to get the icon sprite name for this id.
			equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectRanger.RangerData.EquipItem1Id);
			this.RangerInfoObjects.EquipmentSlot1.spriteName = equipItemDesc.ItemIconName;
			this.RangerInfoObjects.EquipmentSlot1.enabled = true;
		}
		if (this.SelectRanger.RangerData.EquipItem2Id > 0)
		{
			equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectRanger.RangerData.EquipItem2Id);
			this.RangerInfoObjects.EquipmentSlot2.spriteName = equipItemDesc.ItemIconName;
			this.RangerInfoObjects.EquipmentSlot2.enabled = true;
		}
		if (this.SelectRanger.RangerData.EquipItem3Id > 0)
		{
			equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectRanger.RangerData.EquipItem3Id);
			this.RangerInfoObjects.EquipmentSlot3.spriteName = equipItemDesc.ItemIconName;
			this.RangerInfoObjects.EquipmentSlot3.enabled = true;
		}
		if (this.SelectRanger.RangerData.EquipItem4Id > 0)
		{
			equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectRanger.RangerData.EquipItem4Id);
			this.RangerInfoObjects.EquipmentSlot4.spriteName = equipItemDesc.ItemIconName;
			this.RangerInfoObjects.EquipmentSlot4.enabled = true;
		}
		if (this.SelectRanger.RangerData.EquipItem5Id > 0)
		{
			equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectRanger.RangerData.EquipItem5Id);
			this.RangerInfoObjects.EquipmentSlot5.spriteName = equipItemDesc.ItemIconName;
			this.RangerInfoObjects.EquipmentSlot5.enabled = true;
		}
		// Slots 1 and 2 have no lock check. The lock checks run after the item checks so that the
		// lock sprite wins on a locked slot.
		if (this.SelectRanger.RangerData.OpenSlotCount < 1)
		{
			this.RangerInfoObjects.EquipmentSlot3.enabled = true;
			this.RangerInfoObjects.EquipmentSlot3.spriteName = "XButton";
		}
		if (this.SelectRanger.RangerData.OpenSlotCount < 2)
		{
			this.RangerInfoObjects.EquipmentSlot4.enabled = true;
			this.RangerInfoObjects.EquipmentSlot4.spriteName = "XButton";
		}
		if (this.SelectRanger.RangerData.OpenSlotCount < 3)
		{
			this.RangerInfoObjects.EquipmentSlot5.enabled = true;
			this.RangerInfoObjects.EquipmentSlot5.spriteName = "XButton";
		}
		// Runs after every sprite name is final, so each slot is sized to the sprite it ends up
		// showing.
		this.RangerInfoObjects.EquipmentSlot1.MakePixelPerfect();
		this.RangerInfoObjects.EquipmentSlot2.MakePixelPerfect();
		this.RangerInfoObjects.EquipmentSlot3.MakePixelPerfect();
		this.RangerInfoObjects.EquipmentSlot4.MakePixelPerfect();
		this.RangerInfoObjects.EquipmentSlot5.MakePixelPerfect();
	}

	/// <summary>
	/// Runs the reward point gacha, then rebuilds the equipment list so any item it grants appears
	/// at once.
	/// </summary>
	private void OnClickEqupmentBuy()
	{
		Debug.Log("OnClickEqupmentBuy");
		this.RewardPointGacha();
		this.UpdateEquipmentList();
	}

	/// <summary>
	/// Does nothing when the inventory is empty. Otherwise it copies the item at
	/// SeletEquipmentIndex into SelectEquipData, which the sell coroutine reads.
	/// </summary>
	private void OnClickEqupmentSell()
	{
		if (this.MyData.MyEquipItemDataList.Count == 0)
		{
			return;
		}
		this.SelectEquipData = this.MyData.MyEquipItemDataList[this.SeletEquipmentIndex];
		this.SellEquipmentItem();
	}

	/// <summary>
	/// Hides the equipment list and shows the ranger models that IsVisibleRanger(false) hid while
	/// the list covered them.
	/// </summary>
	private void OnClickCloseEquipList()
	{
		this.EquipListObjects.EquipListObjects.SetActive(false);
		this.IsVisibleRanger(true);
		Debug.Log("CloseEquipList");
	}

	/// <summary>
	/// Opens the skill list for the five skills Skill1 to Skill5 of the selected ranger's
	/// description, filling icon, name and description for each. Names and descriptions come from
	/// StringDataManager, keyed by the hash code of the skill's name and description strings. Each
	/// skill is drawn locked (Black overlay and Level label on) until the ranger's level reaches
	/// ten times the skill's position. Example: level 25 unlocks skills 1 and 2 and leaves 3 to 5
	/// locked.
	/// </summary>
	private void OnClickSkillList()
	{
		SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_button", Vector3.zero, 1f);
		this.SkillListObjects.SkillListObjects.SetActive(true);
		this.SkillListObjects.Skill1Icon.spriteName = Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill1).SkillIcon;
		this.SkillListObjects.Skill2Icon.spriteName = Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill2).SkillIcon;
		this.SkillListObjects.Skill3Icon.spriteName = Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill3).SkillIcon;
		this.SkillListObjects.Skill4Icon.spriteName = Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill4).SkillIcon;
		this.SkillListObjects.Skill5Icon.spriteName = Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill5).SkillIcon;
		// The text key is string.GetHashCode of the stored name, so the string table must be keyed
		// by those same hash values.
		this.SkillListObjects.Skill1Name.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill1).SkillName.GetHashCode());
		this.SkillListObjects.Skill2Name.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill2).SkillName.GetHashCode());
		this.SkillListObjects.Skill3Name.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill3).SkillName.GetHashCode());
		this.SkillListObjects.Skill4Name.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill4).SkillName.GetHashCode());
		this.SkillListObjects.Skill5Name.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill5).SkillName.GetHashCode());
		this.SkillListObjects.Skill1Desc.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill1).SkillDescription.GetHashCode());
		this.SkillListObjects.Skill2Desc.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill2).SkillDescription.GetHashCode());
		this.SkillListObjects.Skill3Desc.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill3).SkillDescription.GetHashCode());
		this.SkillListObjects.Skill4Desc.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill4).SkillDescription.GetHashCode());
		this.SkillListObjects.Skill5Desc.text = this.StringDataManager.GetText(Persistent.Static.SkillDataManager.GetSkillData(this.SelectRanger.RangerDesc.Skill5).SkillDescription.GetHashCode());
		// Every skill is reset to locked before the level checks, so a lower-level ranger does not
		// keep unlocks shown for a ranger viewed earlier.
		this.SkillListObjects.Skill1Black.enabled = true;
		this.SkillListObjects.Skill2Black.enabled = true;
		this.SkillListObjects.Skill3Black.enabled = true;
		this.SkillListObjects.Skill4Black.enabled = true;
		this.SkillListObjects.Skill5Black.enabled = true;
		this.SkillListObjects.Skill1Level.enabled = true;
		this.SkillListObjects.Skill2Level.enabled = true;
		this.SkillListObjects.Skill3Level.enabled = true;
		this.SkillListObjects.Skill4Level.enabled = true;
		this.SkillListObjects.Skill5Level.enabled = true;
		if (this.SelectRanger.Level >= 10)
		{
			this.SkillListObjects.Skill1Black.enabled = false;
			this.SkillListObjects.Skill1Level.enabled = false;
		}
		if (this.SelectRanger.Level >= 20)
		{
			this.SkillListObjects.Skill2Black.enabled = false;
			this.SkillListObjects.Skill2Level.enabled = false;
		}
		if (this.SelectRanger.Level >= 30)
		{
			this.SkillListObjects.Skill3Black.enabled = false;
			this.SkillListObjects.Skill3Level.enabled = false;
		}
		if (this.SelectRanger.Level >= 40)
		{
			this.SkillListObjects.Skill4Black.enabled = false;
			this.SkillListObjects.Skill4Level.enabled = false;
		}
		if (this.SelectRanger.Level >= 50)
		{
			this.SkillListObjects.Skill5Black.enabled = false;
			this.SkillListObjects.Skill5Level.enabled = false;
		}
		// The ranger models are hidden while the list is open; OnClickCloseSkillList shows them
		// again.
		this.IsVisibleRanger(false);
	}

	private void OnClickCloseSkillList()
	{
		this.SkillListObjects.SkillListObjects.SetActive(false);
		this.IsVisibleRanger(true);
	}

	/// <summary>
	/// Hides the price and currency icon when the ranger's level equals MaxLevel. Otherwise it
	/// builds the cost key from the next level and the grade and shows that price. Example: level
	/// 4, grade 2 gives "UPGRADE_LEVEL5_2".
	/// </summary>
	private void LevelUpPriceShow()
	{
		if (this.SelectRanger.Level == this.SelectRanger.RangerDesc.MaxLevel)
		{
			this.RangerInfoObjects.LevelUpPrice.enabled = false;
			this.RangerInfoObjects.LevelUpGoodsIcon.enabled = false;
		}
		else
		{
			this.RangerInfoObjects.LevelUpPrice.enabled = true;
			this.RangerInfoObjects.LevelUpGoodsIcon.enabled = true;
			int level = this.SelectRanger.RangerData.Level + 1;
			string name = "UPGRADE_LEVEL" + level + "_" + this.SelectRanger.RangerDesc.Grade;
			this.RangerInfoObjects.LevelUpPrice.text = Persistent.Static.CostDataManager.GetCostData(name).Price.ToString();
		}
	}

	/// <summary>
	/// Returns at once for a ranger the player already owns. Otherwise it opens a yes/no panel with
	/// text 8006 and binds confirm to OnClickBuyRanger for ids 2, 3 and 4 only.
	/// </summary>
	private void RangerBuyPopUp(int rangerId)
	{
		if (this.MyData.HaveRanger(rangerId))
		{
			return;
		}
		MessagePanelComponent messagePanelComponent = MessagePanelComponent.CreateMessagePanel();
		messagePanelComponent.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
		messagePanelComponent.SetMessage(this.StringDataManager.GetText(8006));
		if (rangerId == 2)
		{
			messagePanelComponent.SetConfirmButton(delegate
			{
				this.OnClickBuyRanger(2);
			});
		}
		else if (rangerId == 3)
		{
			messagePanelComponent.SetConfirmButton(delegate
			{
				this.OnClickBuyRanger(3);
			});
		}
		else if (rangerId == 4)
		{
			messagePanelComponent.SetConfirmButton(delegate
			{
				this.OnClickBuyRanger(4);
			});
		}
	}

	/// <summary>
	/// Buys ranger 2, 3 or 4. Each has two prices. The OPEN price applies once the player owns a
	/// ranger of the required level (10, 20 or 40) and is paid in Gold for rangers 2 and 3 and in
	/// RewardPoint for ranger 4. Otherwise the LOCK price applies and is paid in Cash. On success
	/// the currency is deducted, the ranger is added and that ranger's buy button, price, terms
	/// label and currency icon are hidden. When funds are short nothing is bought, but the steps
	/// after the branches still run.
	/// </summary>
	private void OnClickBuyRanger(int rangerId)
	{
		CostData costData = null;
		RangerDesc rangerDesc = Persistent.Static.RangerDescManager.GetRangerDesc(rangerId);
		if (rangerId == 2)
		{
			if (this.MyData.HaveLevelRanger(10))
			{
				costData = Persistent.Static.CostDataManager.GetCostData("SAKURA_OPEN");
				if (this.MyData.Gold >= costData.Price)
				{
					// The price is cast to int and deducted only after the balance check, so this
					// purchase never takes the balance below the price it checked.
					this.MyData.Gold -= (int)costData.Price;
					this.MyData.AddNewRanger(rangerDesc);
					this.CharacterBuyObjects.Character2BuyButton.SetActive(false);
					this.CharacterBuyObjects.Charater2BuyPriceLabel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater2BuyTermsLebel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater2GoodsIcon.gameObject.SetActive(false);
				}
			}
			else
			{
				costData = Persistent.Static.CostDataManager.GetCostData("SAKURA_LOCK");
				if (this.MyData.Cash >= costData.Price)
				{
					this.MyData.Cash -= (int)costData.Price;
					this.MyData.AddNewRanger(rangerDesc);
					this.CharacterBuyObjects.Character2BuyButton.SetActive(false);
					this.CharacterBuyObjects.Charater2BuyPriceLabel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater2BuyTermsLebel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater2GoodsIcon.gameObject.SetActive(false);
				}
			}
		}
		if (rangerId == 3)
		{
			if (this.MyData.HaveLevelRanger(20))
			{
				costData = Persistent.Static.CostDataManager.GetCostData("SASUKE _OPEN");
				if (this.MyData.Gold >= costData.Price)
				{
					this.MyData.Gold -= (int)costData.Price;
					this.MyData.AddNewRanger(rangerDesc);
					this.CharacterBuyObjects.Character3BuyButton.SetActive(false);
					this.CharacterBuyObjects.Charater3BuyPriceLabel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater3BuyTermsLebel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater3GoodsIcon.gameObject.SetActive(false);
				}
			}
			else
			{
				costData = Persistent.Static.CostDataManager.GetCostData("SASUKE_LOCK");
				if (this.MyData.Cash >= costData.Price)
				{
					this.MyData.Cash -= (int)costData.Price;
					this.MyData.AddNewRanger(rangerDesc);
					this.CharacterBuyObjects.Character3BuyButton.SetActive(false);
					this.CharacterBuyObjects.Charater3BuyPriceLabel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater3BuyTermsLebel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater3GoodsIcon.gameObject.SetActive(false);
				}
			}
		}
		if (rangerId == 4)
		{
			if (this.MyData.HaveLevelRanger(40))
			{
				costData = Persistent.Static.CostDataManager.GetCostData("KAKASHI_OPEN");
				if (this.MyData.RewardPoint >= costData.Price)
				{
					this.MyData.RewardPoint -= (int)costData.Price;
					this.MyData.AddNewRanger(rangerDesc);
					this.CharacterBuyObjects.Character4BuyButton.SetActive(false);
					this.CharacterBuyObjects.Charater4BuyPriceLabel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater4BuyTermsLebel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater4GoodsIcon.gameObject.SetActive(false);
				}
			}
			else
			{
				costData = Persistent.Static.CostDataManager.GetCostData("KAKASHI_LOCK");
				if (this.MyData.Cash >= costData.Price)
				{
					this.MyData.Cash -= (int)costData.Price;
					this.MyData.AddNewRanger(rangerDesc);
					this.CharacterBuyObjects.Character4BuyButton.SetActive(false);
					this.CharacterBuyObjects.Charater4BuyPriceLabel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater4BuyTermsLebel.gameObject.SetActive(false);
					this.CharacterBuyObjects.Charater4GoodsIcon.gameObject.SetActive(false);
				}
			}
		}
		// Runs for every call, bought or not: the currency labels, achievements and select buttons
		// are refreshed from MyData before saving.
		this.GoodsObjects.Gold.text = this.MyData.Gold.ToString();
		this.GoodsObjects.Cash.text = this.MyData.Cash.ToString();
		this.GoodsObjects.RewardPoint.text = this.MyData.RewardPoint.ToString();
		this.CheckCharacterAchievement();
		this.RangerSelectButtonUpdate();
		// Saving comes last so the stored data has both the new ranger and the reduced balance.
		this.MyData.Save(false);
	}

	/// <summary>
	/// Shows, for each buyable ranger, the same price OnClickBuyRanger would charge, using the cost
	/// key chosen by the same level checks. The icon matches the currency: Coin for Gold, Point for
	/// RewardPoint and Ruby for Cash. Once a level requirement is met, that ranger's terms label is
	/// hidden.
	/// </summary>
	private void RangerBuyUIUpdate()
	{
		CostData costData = null;
		if (this.MyData.HaveLevelRanger(10))
		{
			costData = Persistent.Static.CostDataManager.GetCostData("SAKURA_OPEN");
			this.CharacterBuyObjects.Charater2GoodsIcon.spriteName = "Coin";
			this.CharacterBuyObjects.Charater2BuyTermsLebel.enabled = false;
		}
		else
		{
			costData = Persistent.Static.CostDataManager.GetCostData("SAKURA_LOCK");
			this.CharacterBuyObjects.Charater2GoodsIcon.spriteName = "Ruby";
		}
		this.CharacterBuyObjects.Charater2BuyPriceLabel.text = costData.Price.ToString();
		if (this.MyData.HaveLevelRanger(20))
		{
			costData = Persistent.Static.CostDataManager.GetCostData("SASUKE _OPEN");
			this.CharacterBuyObjects.Charater3GoodsIcon.spriteName = "Coin";
			this.CharacterBuyObjects.Charater3BuyTermsLebel.enabled = false;
		}
		else
		{
			costData = Persistent.Static.CostDataManager.GetCostData("SASUKE_LOCK");
			this.CharacterBuyObjects.Charater3GoodsIcon.spriteName = "Ruby";
		}
		this.CharacterBuyObjects.Charater3BuyPriceLabel.text = costData.Price.ToString();
		if (this.MyData.HaveLevelRanger(40))
		{
			costData = Persistent.Static.CostDataManager.GetCostData("KAKASHI_OPEN");
			this.CharacterBuyObjects.Charater4GoodsIcon.spriteName = "Point";
			this.CharacterBuyObjects.Charater4BuyTermsLebel.enabled = false;
		}
		else
		{
			costData = Persistent.Static.CostDataManager.GetCostData("KAKASHI_LOCK");
			this.CharacterBuyObjects.Charater4GoodsIcon.spriteName = "Ruby";
		}
		this.CharacterBuyObjects.Charater4BuyPriceLabel.text = costData.Price.ToString();
	}

	/// <summary>
	/// Sets the select buttons of the second and third ranger slots to the enabled "ChangeButton"
	/// or disabled "ChangeButton_D" sprites. The second slot needs an owned level-10 ranger and at
	/// least two rangers. Its cost (CHARACTER_SLOT_1) disables it only when the player cannot
	/// afford it and has bought no slot. Example: Cash 50, price 100, BuyRangerSlotCount 1 leaves
	/// it enabled.
	/// </summary>
	private void RangerSelectButtonUpdate()
	{
		if (this.MyData.HaveLevelRanger(10) && this.MyData.MyRangerDataList.Count >= 2)
		{
			UIImageButton component = this.RangerSelectObjects.Ranger2SelectButton.GetComponent<UIImageButton>();
			CostData costData = Persistent.Static.CostDataManager.GetCostData("CHARACTER_SLOT_1");
			if (costData.CostType == CostType.Cash)
			{
				// Both conditions must hold; once any slot has been bought, a low balance no
				// longer disables this button.
				if (this.MyData.Cash < (int)costData.Price && this.MyData.BuyRangerSlotCount == 0)
				{
					component.normalSprite = "ChangeButton_D";
					component.pressedSprite = "ChangeButton_D";
					component.hoverSprite = "ChangeButton_D";
					component.UpdateImage();
				}
				else
				{
					component.normalSprite = "ChangeButton";
					component.pressedSprite = "ChangeButton";
					component.hoverSprite = "ChangeButton";
					component.UpdateImage();
				}
			}
			else if (costData.CostType == CostType.Gold)
			{
				if (this.MyData.Gold < (int)costData.Price && this.MyData.BuyRangerSlotCount == 0)
				{
					component.normalSprite = "ChangeButton_D";
					component.pressedSprite = "ChangeButton_D";
					component.hoverSprite = "ChangeButton_D";
					component.UpdateImage();
				}
				else
				{
					component.normalSprite = "ChangeButton";
					component.pressedSprite = "ChangeButton";
					component.hoverSprite = "ChangeButton";
					component.UpdateImage();
				}
			}
			else
			{
				component.normalSprite = "ChangeButton";
				component.pressedSprite = "ChangeButton";
				component.hoverSprite = "ChangeButton";
				component.UpdateImage();
			}
		}
		else
		{
			// When the requirements are not met the button is always disabled; the null check
			// covers an object without a UIImageButton.
			UIImageButton component = this.RangerSelectObjects.Ranger2SelectButton.GetComponent<UIImageButton>();
			if (component != null)
			{
				component.normalSprite = "ChangeButton_D";
				component.pressedSprite = "ChangeButton_D";
				component.hoverSprite = "ChangeButton_D";
				component.UpdateImage();
			}
		}
		// The third slot needs an owned level-20 ranger and at least three rangers, and its cost
		// (CHARACTER_SLOT_2) is checked against the balance alone.
		if (this.MyData.HaveLevelRanger(20) && this.MyData.MyRangerDataList.Count >= 3)
		{
			UIImageButton component = this.RangerSelectObjects.Ranger3SelectButton.GetComponent<UIImageButton>();
			CostData costData = Persistent.Static.CostDataManager.GetCostData("CHARACTER_SLOT_2");
			if (costData.CostType == CostType.Cash)
			{
				if (this.MyData.Cash < (int)costData.Price)
				{
					component.normalSprite = "ChangeButton_D";
					component.pressedSprite = "ChangeButton_D";
					component.hoverSprite = "ChangeButton_D";
					component.UpdateImage();
				}
				else
				{
					component.normalSprite = "ChangeButton";
					component.pressedSprite = "ChangeButton";
					component.hoverSprite = "ChangeButton";
					component.UpdateImage();
				}
			}
			else if (costData.CostType == CostType.Gold)
			{
				if (this.MyData.Gold < (int)costData.Price)
				{
					component.normalSprite = "ChangeButton_D";
					component.pressedSprite = "ChangeButton_D";
					component.hoverSprite = "ChangeButton_D";
					component.UpdateImage();
				}
				else
				{
					component.normalSprite = "ChangeButton";
					component.pressedSprite = "ChangeButton";
					component.hoverSprite = "ChangeButton";
					component.UpdateImage();
				}
			}
			else if (component != null)
			{
				component.normalSprite = "ChangeButton";
				component.pressedSprite = "ChangeButton";
				component.hoverSprite = "ChangeButton";
				component.UpdateImage();
			}
			// Runs after the cost branches, so with no slot bought the third button ends up
			// disabled even when the player can afford it.
			if (this.MyData.BuyRangerSlotCount == 0)
			{
				component.normalSprite = "ChangeButton_D";
				component.pressedSprite = "ChangeButton_D";
				component.hoverSprite = "ChangeButton_D";
				component.UpdateImage();
			}
		}
		else
		{
			UIImageButton component = this.RangerSelectObjects.Ranger3SelectButton.GetComponent<UIImageButton>();
			if (component != null)
			{
				component.normalSprite = "ChangeButton_D";
				component.pressedSprite = "ChangeButton_D";
				component.hoverSprite = "ChangeButton_D";
				component.UpdateImage();
			}
		}
	}

	/// <summary>
	/// Sets the upgrade button and price colour for the next level. costData stays null when
	/// RangerData.Level is not below MaxLevel, and that case takes the same disabled look as an
	/// unaffordable price. A Gold or Cash price above the balance gives the "LevelUpButtonX"
	/// sprites and a red price; otherwise the button is normal and the price white. Any other cost
	/// type leaves the sprites as they were.
	/// </summary>
	private void RefreshLevelUPUI()
	{
		CostData costData = null;
		if (this.SelectRanger.RangerData.Level < this.SelectRanger.RangerDesc.MaxLevel)
		{
			// The key is built the same way as in LevelUpPriceShow, so the checked price matches
			// the price shown.
			int level = this.SelectRanger.RangerData.Level + 1;
			string name = "UPGRADE_LEVEL" + level + "_" + this.SelectRanger.RangerDesc.Grade;
			costData = Persistent.Static.CostDataManager.GetCostData(name);
		}
		if (costData == null)
		{
			this.RangerInfoObjects.UpgradeButton.hoverSprite = "LevelUpButtonX";
			this.RangerInfoObjects.UpgradeButton.normalSprite = "LevelUpButtonX";
			this.RangerInfoObjects.UpgradeButton.pressedSprite = "LevelUpButtonX";
			this.RangerInfoObjects.UpgradeButton.disabledSprite = "LevelUpButtonX";
			this.RangerInfoObjects.LevelUpPrice.color = new Color(255f, 0f, 0f);
		}
		else if (costData.CostType == CostType.Gold)
		{
			if (costData.Price > this.MyData.Gold)
			{
				this.RangerInfoObjects.UpgradeButton.hoverSprite = "LevelUpButtonX";
				this.RangerInfoObjects.UpgradeButton.normalSprite = "LevelUpButtonX";
				this.RangerInfoObjects.UpgradeButton.pressedSprite = "LevelUpButtonX";
				this.RangerInfoObjects.UpgradeButton.disabledSprite = "LevelUpButtonX";
				this.RangerInfoObjects.LevelUpPrice.color = new Color(255f, 0f, 0f);
			}
			else
			{
				this.RangerInfoObjects.UpgradeButton.hoverSprite = "LevelUpButton";
				this.RangerInfoObjects.UpgradeButton.normalSprite = "LevelUpButton";
				this.RangerInfoObjects.UpgradeButton.pressedSprite = "LevelUpButton";
				this.RangerInfoObjects.UpgradeButton.disabledSprite = "LevelUpButton";
				this.RangerInfoObjects.LevelUpPrice.color = new Color(255f, 255f, 255f);
			}
		}
		else if (costData.CostType == CostType.Cash)
		{
			if (costData.Price > this.MyData.Cash)
			{
				this.RangerInfoObjects.UpgradeButton.hoverSprite = "LevelUpButtonX";
				this.RangerInfoObjects.UpgradeButton.normalSprite = "LevelUpButtonX";
				this.RangerInfoObjects.UpgradeButton.pressedSprite = "LevelUpButtonX";
				this.RangerInfoObjects.UpgradeButton.disabledSprite = "LevelUpButtonX";
				this.RangerInfoObjects.LevelUpPrice.color = new Color(255f, 0f, 0f);
			}
			else
			{
				this.RangerInfoObjects.UpgradeButton.hoverSprite = "LevelUpButton";
				this.RangerInfoObjects.UpgradeButton.normalSprite = "LevelUpButton";
				this.RangerInfoObjects.UpgradeButton.pressedSprite = "LevelUpButton";
				this.RangerInfoObjects.UpgradeButton.disabledSprite = "LevelUpButton";
				this.RangerInfoObjects.LevelUpPrice.color = new Color(255f, 255f, 255f);
			}
		}
		// The sprite names only show on the button after UpdateImage, so it runs once at the end
		// for every branch.
		this.RangerInfoObjects.UpgradeButton.UpdateImage();
	}

	/// <summary>
	/// Closes the ranger info panel and its slots. It resets the scale-in component so the next
	/// opening animates from its start. It then puts the selected ranger back at
	/// OriginalSelectRangerPosition and shows all ranger models again at their stored home
	/// positions. Ranger1 is used without a null check; Ranger2 and Ranger3 only when present. It
	/// ends by clearing IsRangerSelectInit and the popup UI state.
	/// </summary>
	private void Close()
	{
		this.RangerInfoObjects.RangerInfo.SetActive(false);
		UIScaleIncreaseComponent component = this.RangerInfoObjects.RangerInfo.GetComponent<UIScaleIncreaseComponent>();
		if (component != null)
		{
			component.Reset();
		}
		this.RangerInfoObjects.RangerSlots.SetActive(false);
		if (this.SelectRanger != null)
		{
			this.SelectRanger.Position = this.OriginalSelectRangerPosition;
		}
		this.Ranger1.GameObject.SetActive(true);
		this.Ranger1.Position = this.ranger1Position;
		if (this.Ranger2 != null)
		{
			this.Ranger2.GameObject.SetActive(true);
			this.Ranger2.Position = this.ranger2Position;
		}
		if (this.Ranger3 != null)
		{
			this.Ranger3.GameObject.SetActive(true);
			this.Ranger3.Position = this.ranger3Position;
		}
		this.IsRangerSelectInit = false;
		this.SetPopUpUI(false);
	}

	/// <summary>
	/// Swaps the ranger previewed in the info panel. Choosing the ranger already shown returns
	/// early unless isOriginalRanger is true. If the target is the original ranger, its existing
	/// object is reused; otherwise a new one is built by SetRangerInit in SelectRangerSlotNo. The
	/// new ranger takes the old one's position and rotation. The old one is hidden if it is the
	/// original, so it can be reused later; any other is destroyed. The panel is then rebuilt by
	/// InitRangerInfoUI for the new ranger.
	/// </summary>
	public void SelectRangerInit(RangerData rangerData, bool isOriginalRanger = false)
	{
		if (!isOriginalRanger && rangerData.Index == this.SelectRanger.RangerData.Index)
		{
			return;
		}
		Ranger ranger = null;
		if (rangerData.Index == this.OriginalSelectRanger.RangerData.Index)
		{
			ranger = this.OriginalSelectRanger;
		}
		else
		{
			ranger = this.SetRangerInit(rangerData, this.SelectRangerSlotNo, false);
		}
		ranger.GameObject.SetActive(true);
		// Position and rotation are copied before the old ranger is hidden or destroyed, because
		// SelectRanger is set to null on the destroy path.
		ranger.Position = this.SelectRanger.Position;
		ranger.GameObject.transform.localRotation = this.SelectRanger.GameObject.transform.localRotation;
		if (this.SelectRanger.RangerData.Index == this.OriginalSelectRanger.RangerData.Index)
		{
			this.SelectRanger.GameObject.SetActive(false);
		}
		else
		{
			this.SelectRanger.Destroy();
			this.SelectRanger = null;
			// After Destroy, this frees assets that no longer have any reference, so repeated
			// previews do not pile up loaded models.
			Resources.UnloadUnusedAssets();
		}
		this.InitRangerInfoUI(ranger, false);
	}

	/// <summary>
	/// Starts the sell coroutine; OnPressSell also binds this as the confirm handler.
	/// </summary>
	private void SellEquipmentItem()
	{
		base.StartCoroutine(this.StartSellEquipmentItem());
	}

	/// <summary>
	/// Shows a processing panel with text 7221 and yields one frame so the panel can draw before
	/// the work runs. It then adds the item's SellPrice to Gold, updates the gold label and removes
	/// the item by its Index. Last, it closes the panel, clears the selection, rebuilds the list
	/// and saves.
	/// </summary>
	private IEnumerator StartSellEquipmentItem()
	{
		MessagePanelComponent messagePopUp = MessagePanelComponent.CreateMessagePanel();
		messagePopUp.SetVisibleUI(MessagePanelComponent.MessageType.Processing);
		messagePopUp.SetMessage(this.StringDataManager.GetText(7221));
		yield return null;
		EquipItemDesc equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectEquipData.Id);
		int sellPrice = equipItemDesc.SellPrice;
		this.MyData.Gold += sellPrice;
		this.GoodsObjects.Gold.text = this.MyData.Gold.ToString();
		// Removal uses the item's own Index field, not its position in MyEquipItemDataList.
		this.MyData.RemoveEquipItem(this.SelectEquipData.Index);
		messagePopUp.DestroyPopUp();
		this.SelectEquipData = null;
		// -1 marks that no item is selected, alongside SelectEquipData being null.
		this.SeletEquipmentIndex = -1;
		this.UpdateEquipmentList();
		this.MyData.Save(false);
		yield break;
	}

	/// <summary>
	/// Asks before selling. With an empty inventory it shows a confirm-only panel (texts 7135 and
	/// 7215) and plays the fail sound. Otherwise it shows a yes/no panel whose text 7093 is
	/// formatted with the item's name and sell price, and confirming calls SellEquipmentItem. Both
	/// the text and the sale read SelectEquipData, so it must be set before this is called.
	/// </summary>
	private void OnPressSell()
	{
		MessagePanelComponent messagePanelComponent = MessagePanelComponent.CreateMessagePanel();
		// Returns if no panel could be created, so nothing below runs on a null panel.
		if (messagePanelComponent == null)
		{
			return;
		}
		if (this.MyData.MyEquipItemDataList.Count <= 0)
		{
			messagePanelComponent.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
			messagePanelComponent.SetMessage(this.StringDataManager.GetText(7135));
			messagePanelComponent.SetTitle(this.StringDataManager.GetText(7215));
			SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1f);
			return;
		}
		messagePanelComponent.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
		messagePanelComponent.SetConfirmButton(new UiButtonHandler(this.SellEquipmentItem));
		EquipItemDesc equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(this.SelectEquipData.Id);
		string itemName = this.StringDataManager.GetText(equipItemDesc.Name);
		int sellPrice = equipItemDesc.SellPrice;
		string message = this.StringDataManager.GetText(7093, new object[]
		{
			itemName,
			sellPrice
		});
		messagePanelComponent.SetMessage(message);
		messagePanelComponent.SetTitle(this.StringDataManager.GetText(7092));
	}

	/// <summary>
	/// Cancels ranger selection. It calls Close, then returns the original ranger to its stored
	/// position. The previewed ranger is destroyed only when its SlotNo is 0 and differs from the
	/// original ranger's slot. SelectRanger is then cleared and the select buttons are refreshed.
	/// </summary>
	private void OnPressRangerSelectCloseCancel()
	{
		this.Close();
		this.OriginalSelectRanger.Position = this.OriginalSelectRangerPosition;
		if (this.SelectRanger.RangerData.SlotNo == 0 && this.SelectRanger.RangerData.SlotNo != this.OriginalSelectRanger.RangerData.SlotNo)
		{
			this.SelectRanger.Destroy();
		}
		this.SelectRanger = null;
		this.RangerSelectButtonUpdate();
	}
}
