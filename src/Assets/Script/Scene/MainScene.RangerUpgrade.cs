/*
 * Handles the ranger-management actions of the main scene: committing the choice made on the
 * ranger selection screen into the three party slots, buying level and grade upgrades, buying
 * extra equipment sockets, and equipping items. Most purchases take two steps. An OnPress/OnClick
 * handler looks up a price through CostDataManager and shows it in a message panel. The panel's
 * confirm button then calls RangerLevelUp, RangerGradeUp, BuyRangerEquipSlot or EquipItem, which
 * check funds again, spend gold or cash, change SelectRanger.RangerData, refresh labels and call
 * MyData.Save. These callbacks read scene state (SelectRanger, Ranger1–3, the selected equipment
 * socket and index) when the player confirms, so that state must still describe the same ranger at
 * that moment. When funds are short, the panel offers GoGoldShop or GoCashShop, and the remaining
 * members set up labels and layout for the rank and option screens.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class MainScene : BaseScene, ITouchListener
{
	MessagePanelComponent _waitingMessage { get; set; }

	/// <summary>
	/// Commits the selection screen. SelectRanger is the ranger picked and OriginalSelectRanger the
	/// one the screen opened on; slot numbers 1–3 map to Ranger1–3 and MyData.Slot1–3RangerData,
	/// and 0 means not in the party.
	/// </summary>
	private void OnPressRangerSelectCloseSave()
	{
		// Blocks the change when the two rangers differ in set, at least one of them is outside
		// the party, and the picked set already matches a ranger in one of the three slots. The
		// notice has no confirm callback and the method returns before Close, so nothing is
		// changed and the selection stays open.
		if (SelectRanger.RangerDesc.SetId != OriginalSelectRanger.RangerDesc.SetId  && (SelectRanger.RangerData.SlotNo <= 0 || OriginalSelectRanger.RangerData.SlotNo <= 0) && (SelectRanger.RangerDesc.SetId == Ranger1.RangerDesc.SetId || SelectRanger.RangerDesc.SetId == Ranger2.RangerDesc.SetId || SelectRanger.RangerDesc.SetId == Ranger3.RangerDesc.SetId))
		{
			var messagePanel = MessagePanelComponent.CreateMessagePanel();

			if (messagePanel == null)
			{
				return;
			}

			messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
			messagePanel.SetMessage(StringDataManager.GetText(7147));
			messagePanel.SetTitle(StringDataManager.GetText(7214));
			return;
		}
		else
		{
			// The screen is closed before any slot data is rewritten, on every non-blocked path.
			Close();
			
			// A reference comparison, so a different object means the slots must be rebuilt; the
			// same object means the player kept the original ranger.
			if (SelectRanger != OriginalSelectRanger)
			{
				// The picked ranger already has a slot, so the two rangers trade slot numbers.
				// Example: picked in slot 2, original in slot 1 gives Ranger2 destroyed, picked
				// SlotNo 1 and Slot1RangerData, original SlotNo 2 and Slot2RangerData.
				if (SelectRanger.RangerData.SlotNo != 0)
				{
					var slotNo = SelectRanger.RangerData.SlotNo;

					// Only the slot object for the picked ranger's current slot is destroyed here;
					// SetRangerInit below creates the objects for both new positions.
					if (slotNo == 1)
					{
						Ranger1.Destroy();
						Ranger1 = null;
					}
					else if (slotNo == 2)
					{
						Ranger2.Destroy();
						Ranger2 = null;
					}
					else if (slotNo == 3)
					{
						Ranger3.Destroy();
						Ranger3 = null;
					}

					SelectRanger.RangerData.SlotNo = OriginalSelectRanger.RangerData.SlotNo;
					OriginalSelectRanger.RangerData.SlotNo = slotNo;

					// Writes each ranger's data into the MyData slot field matching its new
					// number; a number outside 1–3 writes nothing.
					if (SelectRanger.RangerData.SlotNo == 1)
					{
						MyData.Slot1RangerData = SelectRanger.RangerData;
					}
					else if (SelectRanger.RangerData.SlotNo == 2)
					{
						MyData.Slot2RangerData = SelectRanger.RangerData;
					}
					else if (SelectRanger.RangerData.SlotNo == 3)
					{
						MyData.Slot3RangerData = SelectRanger.RangerData;
					}

					if (OriginalSelectRanger.RangerData.SlotNo == 1)
					{
						MyData.Slot1RangerData = OriginalSelectRanger.RangerData;
					}
					else if (OriginalSelectRanger.RangerData.SlotNo == 2)
					{
						MyData.Slot2RangerData = OriginalSelectRanger.RangerData;
					}
					else if (OriginalSelectRanger.RangerData.SlotNo == 3)
					{
						MyData.Slot3RangerData = OriginalSelectRanger.RangerData;
					}
					
					// Rebuilds the displayed rangers at their new slots, then points each returned
					// object at the same RangerData instance stored in MyData so later edits reach
					// the saved data.
					var ranger1 = SetRangerInit(SelectRanger.RangerData, SelectRanger.RangerData.SlotNo, true);
					ranger1.RangerData.SlotNo = SelectRanger.RangerData.SlotNo;
					ranger1.RangerData = SelectRanger.RangerData;
					var ranger2 = SetRangerInit(OriginalSelectRanger.RangerData, OriginalSelectRanger.RangerData.SlotNo, true);
					ranger2.RangerData.SlotNo = OriginalSelectRanger.RangerData.SlotNo;
					ranger2.RangerData = OriginalSelectRanger.RangerData;

					// The selection-screen objects are destroyed only after their data has been
					// copied into the rebuilt ones.
					SelectRanger.Destroy();
					SelectRanger = null;
					OriginalSelectRanger.Destroy();
					OriginalSelectRanger = null;

					MyData.Save(false);
				}
				else
				{
					// The picked ranger is outside the party, so it takes over the original's slot
					// and the original becomes unslotted. Example: original in slot 3 gives picked
					// SlotNo 3 and Slot3RangerData, original SlotNo 0.
					SelectRanger.RangerData.SlotNo = OriginalSelectRanger.RangerData.SlotNo;
					OriginalSelectRanger.RangerData.SlotNo = 0;
					OriginalSelectRanger.Destroy();
					OriginalSelectRanger = null;

					if (SelectRanger.RangerData.SlotNo == 1)
					{
						MyData.Slot1RangerData = SelectRanger.RangerData;
					}
					else if (SelectRanger.RangerData.SlotNo == 2)
					{
						MyData.Slot2RangerData = SelectRanger.RangerData;
					}
					else if (SelectRanger.RangerData.SlotNo == 3)
					{
						MyData.Slot3RangerData = SelectRanger.RangerData;
					}

					var ranger = SetRangerInit(SelectRanger.RangerData, SelectRanger.RangerData.SlotNo, true);
					ranger.RangerData.SlotNo = SelectRanger.RangerData.SlotNo;
					ranger.RangerData = SelectRanger.RangerData;
					// Saved while SelectRanger still exists; its data now lives on the object
					// returned by SetRangerInit and in MyData.
					MyData.Save(false);

					SelectRanger.Destroy();
					SelectRanger = null;
				}
			}
			else
			{
				// The original ranger was kept: an unslotted preview object is discarded and the
				// original goes back to the position recorded in OriginalSelectRangerPosition.
				if (SelectRanger.RangerData.SlotNo == 0)
				{
					SelectRanger.Destroy();
					SelectRanger = null;
				}

				OriginalSelectRanger.Position = OriginalSelectRangerPosition;
			}
		}

		// Reached only on the non-blocked path; the blocked path returned earlier with
		// SelectRanger kept.
		SelectRanger = null;

		SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_button", Vector3.zero, 1.0f);
	}

	/// <summary>
	/// Confirm callback registered by OnPressRangerUpgrade. It prices the next level with the same
	/// key, pays with gold, and may fail the roll above level 100 after the gold is already spent.
	/// </summary>
	private void RangerLevelUp()
	{
		// Nothing happens at or beyond MaxLevel, even when the callback fires.
		if (SelectRanger.RangerData.Level >= SelectRanger.RangerDesc.MaxLevel)
		{
			return;
		}

		var level = SelectRanger.RangerData.Level + 1;
		// The key joins the target level and the grade's enum name. Example: level 4, grade B
		// gives "UPGRADE_LEVEL5_B".
		var key = "UPGRADE_LEVEL" + level + "_" + SelectRanger.RangerDesc.Grade;
		Debug.Log(key);
		var cost = Persistent.Static.CostDataManager.GetCostData(key);

		// The price is compared with gold only. On a shortfall, the panel shows cost.Price minus
		// the current gold and its confirm button leads to the gold shop.
		if (MyData.Gold < cost.Price)
		{
			var messagePanel = MessagePanelComponent.CreateMessagePanel();

			if (messagePanel == null)
			{
				return;
			}

			messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
			var message = StringDataManager.GetText(7087, cost.Price - MyData.Gold);
			messagePanel.SetMessage(message);
			messagePanel.SetTitle(StringDataManager.GetText(7076));
			messagePanel.SetConfirmButton(GoGoldShop);
			SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
		}
		else
		{
			// The labels are rewritten from MyData after spending.
			MyData.ConsumeGold(cost);
			GoodsObjects.Gold.text = MyData.Gold.ToString();
			GoodsObjects.RewardPoint.text = MyData.RewardPoint.ToString();

			var success = true;

			// The current level is tested, so a ranger at 101 going to 102 rolls but one at 100
			// going to 101 does not. Random.Range with floats includes both ends, so a roll of 0
			// to 50 fails, about half the time.
			if (SelectRanger.RangerData.Level > 100)
			{
				var probability = UnityEngine.Random.Range(0f, 100f);

				if (probability <= 50)
				{
					success = false;
				}
			}

			if (success)
			{
				SelectRanger.RangerData.Level++;
				// The ranger object's Level is kept in step with its data.
				SelectRanger.Level = SelectRanger.RangerData.Level;
			}

			// The success flag chooses between the level-up and failure effects, and the method
			// saves the data.
			RangerInfoUpdate(success);

			AudioSource audioSource = null;

			if (success)
			{
				audioSource = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_levelup", Vector3.zero, 1.0f);
			}
			else
			{
				audioSource = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_upgrade_failure", Vector3.zero, 1.0f);
			}

			// The volume fade is timed to the length of the clip just started.
			SetFadeOutVolume(audioSource.clip.length);
			IsVisibleRanger(true);
		}
	}

	/// <summary>
	/// Confirm callback for a grade-up. Grade C is priced with "CHADE_B" and grade B with
	/// "CHADE_A"; OnPressRangerUpgrade offers this only at max level and only for grades other than
	/// A and S.
	/// </summary>
	private void RangerGradeUp()
	{
		CostData cost = null;

		if (SelectRanger.RangerDesc.Grade == Grade.C)
		{
			cost = Persistent.Static.CostDataManager.GetCostData("CHADE_B");
		}
		else if (SelectRanger.RangerDesc.Grade == Grade.B)
		{
			cost = Persistent.Static.CostDataManager.GetCostData("CHADE_A");
		}

		// Any cost type other than Gold is paid from cash.
		if (cost.CostType == CostType.Gold)
		{
			if (MyData.Gold < cost.Price)
			{
				var messagePanel = MessagePanelComponent.CreateMessagePanel();

				if (messagePanel == null)
				{
					return;
				}

				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
				var message = StringDataManager.GetText(7087, cost.Price - MyData.Gold);
				messagePanel.SetMessage(message);
				messagePanel.SetTitle(StringDataManager.GetText(7086));
				messagePanel.SetConfirmButton(GoGoldShop);
				SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
				return;
			}
			else
			{
				MyData.ConsumeGold(cost);
				GoodsObjects.Gold.text = MyData.Gold.ToString();
			}
		}
		else
		{
			if (MyData.Cash < cost.Price)
			{
				var messagePanel = MessagePanelComponent.CreateMessagePanel();

				if (messagePanel == null)
				{
					return;
				}

				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
				string message = StringDataManager.GetText(7089, cost.Price - MyData.Cash);
				messagePanel.SetMessage(message);
				messagePanel.SetTitle(StringDataManager.GetText(7088));
				messagePanel.SetConfirmButton(GoCashShop);
				SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
				return;
			}
			else
			{
				MyData.ConsumeCash(cost);
				GoodsObjects.Cash.text = MyData.Cash.ToString();
			}
		}

		// Refreshed on both payment paths after the spend.
		GoodsObjects.RewardPoint.text = MyData.RewardPoint.ToString();

		// The ranger becomes the next-grade description: its Id changes, its level resets to 1,
		// and the description is replaced on both the data and the object.
		var nextRangerDesc = Persistent.Static.RangerDescManager.GetNextGradeRangerDesc(SelectRanger.RangerDesc);
		SelectRanger.RangerData.Id = nextRangerDesc.Id;
		SelectRanger.RangerData.Level = 1;
		SelectRanger.Level = SelectRanger.RangerData.Level;
		SelectRanger.RangerData.RangerDesc = nextRangerDesc;
		SelectRanger.RangerDesc = nextRangerDesc;

		// The party slot object holding this ranger gets the new description too; only its
		// description is set here, not its Level.
		if (SelectRanger.RangerData.SlotNo == 1)
		{
			Ranger1.RangerData.RangerDesc = nextRangerDesc;
			Ranger1.RangerDesc = nextRangerDesc;
		}
		else if (SelectRanger.RangerData.SlotNo == 2)
		{
			Ranger2.RangerData.RangerDesc = nextRangerDesc;
			Ranger2.RangerDesc = nextRangerDesc;
		}
		else if (SelectRanger.RangerData.SlotNo == 3)
		{
			Ranger3.RangerData.RangerDesc = nextRangerDesc;
			Ranger3.RangerDesc = nextRangerDesc;
		}

		// RangerInfoUpdate reads this flag to skip the level-up and failure effects, then clears
		// it, so it must be set before that call.
		IsGradeUp = true;
		// The new grade's id is recorded as an obtained ranger.
		MyData.AddGetRangerId(SelectRanger.RangerData.Id);

		RangerInfoUpdate();
		var audioSource = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gradeup", Vector3.zero, 1.0f);
		SetFadeOutVolume(audioSource.clip.length);
	}

	/// <summary>
	/// Refreshes the level-up UI and info panel for SelectRanger, starts a result effect, hides the
	/// next-level comparison after a failed roll, and saves. isSuccess defaults to true for callers
	/// that have no roll.
	/// </summary>
	private void RangerInfoUpdate(bool isSuccess = true)
	{
		RefreshLevelUPUI();

		var totalAttackSpeed = Persistent.Static.RangerFactory.GetTotalAttackSpeed(SelectRanger.RangerData).ToString();

		// Cuts the attack-speed text to at most four characters. Example: "0.8333" becomes "0.83".
		while (totalAttackSpeed.Length > 4)
		{
			totalAttackSpeed = totalAttackSpeed.Remove(totalAttackSpeed.Length - 1);
		}

		InitRangerInfoUI(SelectRanger);

		// A grade-up starts no effect from here. The flag is cleared below on every call, so the
		// next level-up shows its effect again.
		if (IsGradeUp)
		{
		}
		else if (isSuccess)
		{
			// LevelUp Effect Show
			StartCoroutine(LevelUpEffect());
		}
		else
		{
			StartCoroutine(FailEffect());
		}

		IsGradeUp = false;

		// After a failure the level did not change, so the arrows, next values and level labels
		// that preview the next level are hidden.
		if (!isSuccess)
		{
			InfoScreenObjects.Arrow1.enabled = false;
			InfoScreenObjects.AttackValue2.enabled = false;
			InfoScreenObjects.AttackSpeedValue2.enabled = false;
			InfoScreenObjects.Arrow2.enabled = false;
			InfoScreenObjects.AttackSpeedValue2.enabled = false;
			InfoScreenObjects.UpgradeLevelLabel.enabled = false;
			InfoScreenObjects.LevelArrow.enabled = false;
		}

		MyData.Save(false);
	}

	/// <summary>
	/// Spawns the failure effect at a fixed position on the ranger layer and destroys it after
	/// about two seconds. Time.deltaTime is scaled time, so a time scale of 0 holds the effect in
	/// place.
	/// </summary>
	private IEnumerator FailEffect()
	{
		// Failure Effect
		var effect = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/UpgradeFailure");
		effect.layer = (int)Const.RangerLayer;
		effect.transform.position = new Vector3(-0f, -9.5f, 0f);

		float duration = 2f;
		while (duration > 0f)
		{
			duration -= Time.deltaTime;
			yield return null;
		}

		Destroy(effect);
	}

	/// <summary>
	/// The same two-second spawn-and-destroy pattern as FailEffect, using the level-up effect.
	/// </summary>
	private IEnumerator LevelUpEffect()
	{
		// LevelUp Effect
		var effect = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/UpgradeLevel");
		effect.layer = (int)Const.RangerLayer;
		effect.transform.position = new Vector3(-0f, -9.5f, 0f);

		float duration = 2f;
		while (duration > 0f)
		{
			duration -= Time.deltaTime;
			yield return null;
		}

		Destroy(effect);
	}

	/// <summary>
	/// The same two-second pattern again, using the grade-up effect at a slightly different
	/// position.
	/// </summary>
	private IEnumerator GradeUpEffect()
	{
		// GradeUp Effect
		var effect = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/UpgradeGrade");
		effect.layer = (int)Const.RangerLayer;
		effect.transform.position = new Vector3(0.08f, -9.6f, 0f);

		float duration = 2f;
		while (duration > 0f)
		{
			duration -= Time.deltaTime;
			yield return null;
		}

		Destroy(effect);
	}

	/// <summary>
	/// Shows the price before an upgrade. Below max level it offers a level-up; at max level it
	/// offers a grade-up for grades C and B and a notice for A and S. Each confirm button calls the
	/// method that actually charges.
	/// </summary>
	private void OnPressRangerUpgrade()
	{
		if (SelectRanger.RangerData.Level == SelectRanger.RangerDesc.MaxLevel)
		{
			if (SelectRanger.RangerDesc.Grade == Grade.A || SelectRanger.RangerDesc.Grade == Grade.S)
			{
				var messagePanel = MessagePanelComponent.CreateMessagePanel();

				if (messagePanel == null)
				{
					return;
				}

				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
				messagePanel.SetMessage(StringDataManager.GetText(7136));
				messagePanel.SetTitle(StringDataManager.GetText(7227));
				SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
			}
			else
			{
				CostData cost = null;

				if (SelectRanger.RangerDesc.Grade == Grade.C)
				{
					cost = Persistent.Static.CostDataManager.GetCostData("CHADE_B");
				}
				else if (SelectRanger.RangerDesc.Grade == Grade.B)
				{
					cost = Persistent.Static.CostDataManager.GetCostData("CHADE_A");
				}

				var messagePanel = MessagePanelComponent.CreateMessagePanel();

				if (messagePanel == null)
				{
					return;
				}

				messagePanel.SetConfirmButton(RangerGradeUp);
				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);

				if (cost.CostType == CostType.Gold)
				{
					messagePanel.SetGoodsIcon("Coin");
				}
				else if (cost.CostType == CostType.Cash)
				{
					messagePanel.SetGoodsIcon("Ruby");
				}

				// The price is cast to int for the label. Example: a price of 1500 shows "X 1500".
				var price = (int)cost.Price;

				var goodsLabel = "X " + price;
				var message = StringDataManager.GetText(7079);
				messagePanel.SetMessage(message);
				messagePanel.SetGoodsLabel(goodsLabel);
				messagePanel.SetTitle(StringDataManager.GetText(7078));
			}
		}
		else
		{
			// Built exactly as in RangerLevelUp, so the price shown is the price charged.
			var level = SelectRanger.RangerData.Level + 1;
			var key = "UPGRADE_LEVEL" + level + "_" + SelectRanger.RangerDesc.Grade;
			var cost = Persistent.Static.CostDataManager.GetCostData(key);

			var messagePanel = MessagePanelComponent.CreateMessagePanel();

			if (messagePanel == null)
			{
				return;
			}

			messagePanel.SetConfirmButton(RangerLevelUp);
			messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);

			if (cost.CostType == CostType.Gold)
			{
				messagePanel.SetGoodsIcon("Coin");
			}
			else if (cost.CostType == CostType.Cash)
			{
				messagePanel.SetGoodsIcon("Ruby");
			}

			var price = (int)cost.Price;

			var goodsLabel = "X " + price;
			var message = StringDataManager.GetText(7077);
			messagePanel.SetMessage(message);
			messagePanel.SetGoodsLabel(goodsLabel);
			messagePanel.SetTitle(StringDataManager.GetText(7076));
		}
	}

	private void OnClickBuySlot()
	{
	}

	/// <summary>
	/// Returns false and offers a socket purchase when the chosen socket is locked. Sockets 1 and 2
	/// are never locked here. OpenSlotCount 0 locks 3–5, 1 locks 4–5, 2 locks 5, and 3 or more
	/// locks none.
	/// </summary>
	private bool IsBuySlot(int selectSlotNo)
	{
		if (SelectRanger.RangerData.OpenSlotCount == 0)
		{
			if (selectSlotNo == 3 || selectSlotNo == 4 || selectSlotNo == 5)
			{
				// Any locked socket offers the next purchase in order, not the one clicked.
				// Example: count 0 and a click on socket 5 offers "SOCKET_ADD_1", which adds one
				// to the count and unlocks socket 3.
				CostData cost = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_1");
				var messagePanel = MessagePanelComponent.CreateMessagePanel();
				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
				messagePanel.SetTitle(StringDataManager.GetText(7345));
				messagePanel.SetMessage(StringDataManager.GetText(7346));
				messagePanel.SetConfirmButton(BuyRangerEquipSlot);

				var goodsLabel = "X " + cost.Price;

				if (cost.CostType == CostType.Gold)
				{
					messagePanel.SetGoodsIcon("Coin");
				}
				else if (cost.CostType == CostType.Cash)
				{
					messagePanel.SetGoodsIcon("Ruby");
				}

				messagePanel.SetGoodsLabel(goodsLabel);
				return false;
			}
		}
		else if (SelectRanger.RangerData.OpenSlotCount == 1)
		{
			if (selectSlotNo == 4 || selectSlotNo == 5)
			{
				CostData cost = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_2");
				var messagePanel = MessagePanelComponent.CreateMessagePanel();
				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
				messagePanel.SetTitle(StringDataManager.GetText(7345));
				messagePanel.SetMessage(StringDataManager.GetText(7346));
				messagePanel.SetConfirmButton(BuyRangerEquipSlot);

				var goodsLabel = "X " + cost.Price;

				if (cost.CostType == CostType.Gold)
				{
					messagePanel.SetGoodsIcon("Coin");
				}
				else if (cost.CostType == CostType.Cash)
				{
					messagePanel.SetGoodsIcon("Ruby");
				}

				messagePanel.SetGoodsLabel(goodsLabel);
				return false;
			}
		}
		else if (SelectRanger.RangerData.OpenSlotCount == 2)
		{
			if (selectSlotNo == 5)
			{
				CostData cost = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_3");
				var messagePanel = MessagePanelComponent.CreateMessagePanel();
				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
				messagePanel.SetTitle(StringDataManager.GetText(7345));
				messagePanel.SetMessage(StringDataManager.GetText(7346));
				messagePanel.SetConfirmButton(BuyRangerEquipSlot);

				var goodsLabel = "X " + cost.Price;

				if (cost.CostType == CostType.Gold)
				{
					messagePanel.SetGoodsIcon("Coin");
				}
				else if (cost.CostType == CostType.Cash)
				{
					messagePanel.SetGoodsIcon("Ruby");
				}

				messagePanel.SetGoodsLabel(goodsLabel);
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Equips the item at SeletEquipmentIndex into SelectEquipmentSlotNo. A free socket is filled
	/// at once; an occupied one first asks for confirmation, naming both items, with EquipItem as
	/// the callback.
	/// </summary>
	private void OnClickEquipItem()
	{
		if (MyData.MyEquipItemDataList.Count == 0)
		{
			return;
		}
		
		if (SeletEquipmentIndex < 0)
		{
			return;
		}
		
		SelectEquipData = MyData.MyEquipItemDataList[SeletEquipmentIndex];
		
		if (SelectEquipData == null)
		{
			return;
		}

		// An id above 0 means that socket already holds an item.
		if ((SelectEquipmentSlotNo == 1 && SelectRanger.RangerData.EquipItem1Id > 0) || (SelectEquipmentSlotNo == 2 && SelectRanger.RangerData.EquipItem2Id > 0) || (SelectEquipmentSlotNo == 3 && SelectRanger.RangerData.EquipItem3Id > 0) || (SelectEquipmentSlotNo == 4 && SelectRanger.RangerData.EquipItem4Id > 0) || (SelectEquipmentSlotNo == 5 && SelectRanger.RangerData.EquipItem5Id > 0))
		{
			var messagePanel = MessagePanelComponent.CreateMessagePanel();

			if (messagePanel == null)
			{
				return;
			}

			messagePanel.SetConfirmButton(EquipItem);
			messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
			messagePanel.SetTitle(StringDataManager.GetText(7075));

			var equipName = String.Empty;

			if (SelectEquipmentSlotNo == 1)
			{
				var equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(SelectRanger.RangerData.EquipItem1Id);
				equipName = StringDataManager.GetText(equipItemDesc.Name);
			}
			else if (SelectEquipmentSlotNo == 2)
			{
				var equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(SelectRanger.RangerData.EquipItem2Id);
				equipName = StringDataManager.GetText(equipItemDesc.Name);
			}
			else if (SelectEquipmentSlotNo == 3)
			{
				var equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(SelectRanger.RangerData.EquipItem3Id);
				equipName = StringDataManager.GetText(equipItemDesc.Name);
			}
			else if (SelectEquipmentSlotNo == 4)
			{
				var equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(SelectRanger.RangerData.EquipItem4Id);
				equipName = StringDataManager.GetText(equipItemDesc.Name);
			}
			else if (SelectEquipmentSlotNo == 5)
			{
				var equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(SelectRanger.RangerData.EquipItem5Id);
				equipName = StringDataManager.GetText(equipItemDesc.Name);
			}

			// The message shows the current item's name first and the new item's name second.
			var selectEquipItemName = StringDataManager.GetText(SelectEquipData.EquipItemDesc.Name);
			messagePanel.SetMessage(StringDataManager.GetText(8007, equipName, selectEquipItemName));
			SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
		}
		else
		{
			EquipItem();
			OnClickCloseEquipList();
		}
	}
	
	/// <summary>
	/// Confirm callback from IsBuySlot. It picks the cost from OpenSlotCount with the same keys
	/// IsBuySlot showed, so the price charged matches the price shown.
	/// </summary>
	private void BuyRangerEquipSlot()
	{
		CostData cost = null;

		if (SelectRanger.RangerData.OpenSlotCount == 0)
		{
			cost = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_1");
		}
		else if (SelectRanger.RangerData.OpenSlotCount == 1)
		{
			cost = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_2");
		}
		else if (SelectRanger.RangerData.OpenSlotCount == 2)
		{
			cost = Persistent.Static.CostDataManager.GetCostData("SOCKET_ADD_3");
		}

		if (cost.CostType == CostType.Gold)
		{
			if (MyData.Gold < cost.Price)
			{
				var messagePanel = MessagePanelComponent.CreateMessagePanel();

				if (messagePanel == null)
				{
					return;
				}

				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
				var message = StringDataManager.GetText(7087, cost.Price - MyData.Gold);
				messagePanel.SetMessage(message);
				messagePanel.SetTitle(StringDataManager.GetText(7086));
				messagePanel.SetConfirmButton(GoGoldShop);
				SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
				return;
			}

			MyData.ConsumeGold(cost);
		}
		else if (cost.CostType == CostType.Cash)
		{
			if (MyData.Cash < cost.Price)
			{
				var messagePanel = MessagePanelComponent.CreateMessagePanel();

				if (messagePanel == null)
				{
					return;
				}

				messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
				var message = StringDataManager.GetText(7089, cost.Price - MyData.Cash);
				messagePanel.SetMessage(message);
				messagePanel.SetTitle(StringDataManager.GetText(7088));
				messagePanel.SetConfirmButton(GoCashShop);
				SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
				return;
			}

			MyData.ConsumeCash(cost);
		}

		// Raising the count unlocks the next socket in IsBuySlot's order; the UI is rebuilt with
		// the new count after saving.
		SelectRanger.RangerData.OpenSlotCount = SelectRanger.RangerData.OpenSlotCount + 1;
		GoodsObjects.Gold.text = MyData.Gold.ToString();
		GoodsObjects.Cash.text = MyData.Cash.ToString();
		MyData.Save(false);
		InitRangerInfoUI(SelectRanger, true);
	}

	/// <summary>
	/// Checks the first skill of the selected item before equipping it. It rejects a skill that
	/// overlaps another socket's skill and one that the ranger's weapon type can't use.
	/// </summary>
	private void EquipItem()
	{
		var equipItemDesc = Persistent.Static.EquipItemManager.GetEquipItemDesc(SelectEquipData.Id);
		var skillData = Persistent.Static.SkillDataManager.GetSkillData(equipItemDesc.Skill1);

		if (SelectRanger.IsEquipItemOverlapSkill(skillData, SelectEquipmentSlotNo))
		{
			var messagePanel = MessagePanelComponent.CreateMessagePanel();

			if (messagePanel == null)
			{
				return;
			}

			messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
			messagePanel.SetMessage(StringDataManager.GetText(7137));
			messagePanel.SetTitle(StringDataManager.GetText(7214));
			SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
			return;
		}

		if (!Persistent.Static.SkillDataManager.CanSkillUseWeaponType(SelectRanger.RangerDesc.WeaponType, skillData))
		{
			var messagePanel = MessagePanelComponent.CreateMessagePanel();

			if (messagePanel == null)
			{
				return;
			}

			messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
			messagePanel.SetMessage(StringDataManager.GetText(7138));
			messagePanel.SetTitle(StringDataManager.GetText(7214));
			SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail", Vector3.zero, 1.0f);
			return;
		}

		// The item id goes into the socket field and the item leaves the inventory by its Index.
		if (SelectEquipmentSlotNo == 1)
		{
			SelectRanger.RangerData.EquipItem1Id = SelectEquipData.Id;
			MyData.RemoveEquipItem(SelectEquipData.Index);
		}
		else if (SelectEquipmentSlotNo == 2)
		{
			SelectRanger.RangerData.EquipItem2Id = SelectEquipData.Id;
			MyData.RemoveEquipItem(SelectEquipData.Index);
		}
		else if (SelectEquipmentSlotNo == 3)
		{
			SelectRanger.RangerData.EquipItem3Id = SelectEquipData.Id;
			MyData.RemoveEquipItem(SelectEquipData.Index);
		}
		else if (SelectEquipmentSlotNo == 4)
		{
			SelectRanger.RangerData.EquipItem4Id = SelectEquipData.Id;
			MyData.RemoveEquipItem(SelectEquipData.Index);
		}
		else if (SelectEquipmentSlotNo == 5)
		{
			SelectRanger.RangerData.EquipItem5Id = SelectEquipData.Id;
			MyData.RemoveEquipItem(SelectEquipData.Index);
		}

		// Clearing the selection matters because index -1 makes OnClickEquipItem return early
		// until a new item is chosen.
		SelectEquipData = null;
		SelectEquipmentSlotNo = 0;
		SeletEquipmentIndex = -1;

		UpdateEquipmentSlotImage();
		UpdateEquipmentList();
		MyData.Save(false);

		OnClickCloseEquipList();
		InitRangerInfoUI(SelectRanger, true);
	}

	/// <summary>
	/// Reports the achievement only when ranger ids 1, 2, 3 and 4 are all owned.
	/// </summary>
	private void CheckCharacterAchievement()
	{
		if (MyData.HaveRanger(1) && MyData.HaveRanger(2) && MyData.HaveRanger(3) && MyData.HaveRanger(4))
		{
			Persistent.Static.GPGSManager.CharacterAchievement();
		}
	}

	/// <summary>
	/// Confirm target of the short-gold panels. It closes the info screen if shown and cancels the
	/// selection screen, dropping any choice not yet saved, before opening the gold store.
	/// </summary>
	private void GoGoldShop()
	{
		if (InfoScreenObjects.InfoScreen.active)
		{
			OnClickCloseInfoScreen();
		}
		OnPressRangerSelectCloseCancel();
		OnClickGoldStore();
	}

	/// <summary>
	/// Same as GoGoldShop, but opens the cash store.
	/// </summary>
	private void GoCashShop()
	{
		if (InfoScreenObjects.InfoScreen.active)
		{
			OnClickCloseInfoScreen();
		}
		OnPressRangerSelectCloseCancel();
		OnClickCashStore();
	}

	/// <summary>
	/// Fills the rank screen with localized text and resets the player's rank label and user id. On
	/// iPhone the message text is blank; elsewhere it is shown only while MyData.IsGetFBLoginReward
	/// is false.
	/// </summary>
	public void InitRankUI()
	{
		UIHelper.RegisterUIButtonHandler(RankObjects.LobbyBackButton, gameObject, OnClickMoveLobby);
		RankObjects.LobbyBackButtonLabel.text = StringDataManager.GetText(7117);
		RankObjects.SpeechBubbleLabel.text = StringDataManager.GetText(7192);
		RankObjects.MyScoreStringLabel.text = StringDataManager.GetText(7204);
		RankObjects.RankStringLabel.text = StringDataManager.GetText(7205);
		
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			RankObjects.FBMessageLabel.text = string.Empty;
		}
		else
		{
			RankObjects.FBMessageLabel.text = StringDataManager.GetText(7223);
		}

		RankObjects.FBInviteLabel.text = StringDataManager.GetText(7236);
		RankObjects.PRDPageLabel.text = StringDataManager.GetText(7235);
		RankObjects.FBInviteButton.SetActive(false);
		RankObjects.MyRankMedal.enabled = true;
		RankObjects.MyRankLabel.text = string.Empty;
		RankObjects.MyBestScoreString.text = StringDataManager.GetText(7047);
		_myUserId = string.Empty;

		if (MyData.IsGetFBLoginReward == false)
		{
			RankObjects.FBMessageLabel.enabled = true;
		}
		else
		{
			RankObjects.FBMessageLabel.enabled = false;
		}

		RankObjects.MyScoreLabel.text = StringDataManager.GetText(7282);
	}

	/// <summary>
	/// Opens a fixed external page through Application.OpenURL.
	/// </summary>
	private void OnClickFacePage()
	{
		Application.OpenURL("https://fanpage.example/game?fref=ts");
	}

	/// <summary>
	/// Applies a fixed size and button layout to the option panel, shows the login button, hides
	/// the invite button, and sets the medal sprite. The message label follows the same reward-flag
	/// rule as InitRankUI.
	/// </summary>
	private void SetFacebookButton()
	{
		OptionObjects.OptionBG.transform.localScale = new Vector3(529, 580, 1);
		OptionObjects.OptionBox.transform.localScale = new Vector3(480, 420, 1);
		OptionObjects.ConfirmButton.transform.localPosition = new Vector3(0.0f, -236f, -22f);
		OptionObjects.CloseButton.transform.localPosition = new Vector3(240f, 265f, -22f);
		OptionObjects.MusicButton.transform.localPosition = new Vector3(-112.0f, 176f, -22f);
		OptionObjects.SFXButton.transform.localPosition = new Vector3(110f, 176f, -22f);
		RankObjects.FBLoginButton.SetActive(true);
		RankObjects.FBInviteButton.SetActive(false);

		if (MyData.IsGetFBLoginReward == false)
		{
			RankObjects.FBMessageLabel.enabled = true;
		}
		else
		{
			RankObjects.FBMessageLabel.enabled = false;
		}

		RankObjects.MyRankMedal.spriteName = "GoldMedal";
	}

	/// <summary>
	/// Only logs the visibility flag it receives.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
}
