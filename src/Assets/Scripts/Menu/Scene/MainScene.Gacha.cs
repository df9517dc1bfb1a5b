/*
 * Runs the main menu's gacha purchases and the info screen that shows what was drawn. Each OnClick
 * handler opens a Buy panel with the price from CostDataManager, and that panel's confirm button
 * calls the matching draw method. The draw method checks the balance again, charges it, rolls a
 * grade with GetGradeGacha, adds a random ranger or equipment of that grade to MyData, and starts
 * the GatchaStart coroutine. GatchaStart saves, animates the chosen gacha panel and its effects,
 * then fills TargetRangerData or TargetEquipItemDesc and opens the info screen.
 * OnClickCloseInfoScreen tears that screen down and restores the camera, the ranger and the popup
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MainScene : BaseScene, ITouchListener
{
    /// <summary>
    /// 골드 레인저 뽑기
    /// </summary>
    private void OnClickRangerGoldGacha()
    {
        // The true argument asks about ranger slots; HaveEmptySlot returns true for either
        // argument, so this guard passes.
        if (HaveEmptySlot(true) == false)
            return;

        // The cost row is read here only to show its price. RangerGoldGacha reads it again when
        // confirmed, so the charge uses the price at confirm time.
        CostData costData = Persistent.Static.CostDataManager.GetCostData("NORMAL_GACHA");

        // If no panel could be created, nothing is shown and nothing is charged.
        MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
        if (messagePanel == null)
            return;

        messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
        // Nothing is charged yet; the confirm button runs RangerGoldGacha, which does the balance
        // check and the draw.
        messagePanel.SetConfirmButton(RangerGoldGacha);
        string message = this.StringDataManager.GetText(7083);
        messagePanel.SetMessage(message);

        // For a price of 300 the label reads "X 300".
        string content = "X " + costData.Price.ToString();
        messagePanel.SetGoodsLabel(content);

        messagePanel.SetTitle(this.StringDataManager.GetText(7082));        
    }

    /// <summary>
    /// 골드 아이템 뽑기
    /// </summary>
    private void OnClickEquipmentGoldGacha()
    {
        // The false argument asks about equipment slots rather than ranger slots.
        if (HaveEmptySlot(false) == false)
            return;

        CostData costData = Persistent.Static.CostDataManager.GetCostData("NORMAL_GACHA");

        MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
        if (messagePanel == null)
            return;

        messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
        // This is the same two-step flow as the ranger gold draw, but confirming runs
        // EquipmentGoldGacha.
        messagePanel.SetConfirmButton(EquipmentGoldGacha);
        
        string message = this.StringDataManager.GetText(7140);
        messagePanel.SetMessage(message);

        string content = "X " + costData.Price.ToString();
        messagePanel.SetGoodsLabel(content);

        messagePanel.SetTitle(this.StringDataManager.GetText(7082));
    }

    /// <summary>
    /// 캐쉬 레어리티 뽑기
    /// </summary>
    private void OnClickRangerCashGacha()
    {
        if (HaveEmptySlot(true) == false)
            return;

        // Cash draws use the PREMIUM_GACHA price row, while gold draws use NORMAL_GACHA.
        CostData costData = Persistent.Static.CostDataManager.GetCostData("PREMIUM_GACHA");
        
        MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();

        messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
        messagePanel.SetConfirmButton(RangerCashGacha);
        string message = this.StringDataManager.GetText(7085);
        messagePanel.SetMessage(message);

        string content = "X " + costData.Price.ToString();
        // Cash panels set the Ruby icon; the gold panels above set no goods icon.
        messagePanel.SetGoodsIcon("Ruby");
        messagePanel.SetGoodsLabel(content);

        messagePanel.SetTitle(this.StringDataManager.GetText(7084));            
    }

    /// <summary>
    /// This is the ten-draw offer, priced by the BUNDLE_GACHA row; confirming runs
    /// ContinuousRangerGacha.
    /// </summary>
    private void OnClickContinuousRangerGacha()
    {
        if (HaveEmptySlot(true) == false)
            return;

        CostData costData = Persistent.Static.CostDataManager.GetCostData("BUNDLE_GACHA");

        MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();

        messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
        messagePanel.SetConfirmButton(ContinuousRangerGacha);
        messagePanel.SetMessage(this.StringDataManager.GetText(7277));

        string content = "X " + costData.Price.ToString();
        messagePanel.SetGoodsIcon("Ruby");
        messagePanel.SetGoodsLabel(content);

        messagePanel.SetTitle(this.StringDataManager.GetText(7276));
    }


    /// <summary>
    /// 캐쉬 레어리티 뽑기
    /// </summary>
    private void OnClickEquipmentCashGacha()
    {
        if (HaveEmptySlot(false) == false)
            return;

        CostData costData = Persistent.Static.CostDataManager.GetCostData("PREMIUM_GACHA");
        
        MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();

        messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
        messagePanel.SetConfirmButton(EquipmentCashGacha);

        string message = this.StringDataManager.GetText(7141);
        messagePanel.SetMessage(message);

        string content = "X " + costData.Price.ToString();
        messagePanel.SetGoodsIcon("Ruby");
        messagePanel.SetGoodsLabel(content);

        messagePanel.SetTitle(this.StringDataManager.GetText(7084));
    }

    private void OnClickRewardPointGacha()
    {
        // Both slot kinds are checked before the point draw is offered, and either check failing
        // stops here.
        if (HaveEmptySlot(true) == false)
            return;

        if (HaveEmptySlot(false) == false)
            return;

        CostData costData = Persistent.Static.CostDataManager.GetCostData("POINT_GACHA");

        MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();

        messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Buy);
        messagePanel.SetConfirmButton(RewardPointGacha);
        messagePanel.SetMessage(this.StringDataManager.GetText(7285));

        string content = "X " + costData.Price.ToString();
        // Point draws show the PointIcon goods icon instead of Ruby.
        messagePanel.SetGoodsIcon("PointIcon");
        messagePanel.SetGoodsLabel(content);

        messagePanel.SetTitle(this.StringDataManager.GetText(7284));
    }


    /// <summary>
    /// 레인저 골드 뽑기
    /// </summary>
    private void RangerGoldGacha()
    {
        // The price is fetched again at confirm time rather than reused from the panel that was
        // shown.
        CostData costData = Persistent.Static.CostDataManager.GetCostData("NORMAL_GACHA");

        // On a shortfall nothing is charged or drawn: a YesNo panel and a fail sound replace the
        // draw.
        if (MyData.Gold < costData.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
            // The missing amount is passed to the text, so a price of 300 with 120 gold formats
            // the message with 180.
            string message = this.StringDataManager.GetText(7087, costData.Price - MyData.Gold);
            messagePanel.SetTitle(this.StringDataManager.GetText(7086));
            messagePanel.SetMessage(message);
            // Answering yes goes to the gold store through GoGoldStore.
            messagePanel.SetConfirmButton(GoGoldStore);

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }

        // The charge happens before the roll, and the gold label is refreshed at once, so the
        // deducted balance shows while the animation plays.
        MyData.ConsumeGold(costData);
        this.GoodsObjects.Gold.text = MyData.Gold.ToString();

        // The grade is rolled first, then a random ranger of that grade is picked. AddNewRanger
        // returns the owned RangerData that the coroutine shows.
        Grade grade = this.GetGradeGacha(GachaType.GoldRanger);
        RangerDesc rangerDesc = Persistent.Static.RangerDescManager.GetRandomRangerDesc(grade);
        RangerData rangerData = MyData.AddNewRanger(rangerDesc);

        Debug.Log("ID = " + rangerDesc.Id + "  Grade = " + rangerDesc.Grade + "     " + rangerDesc.RangerModel);

        // A ranger draw passes null for the equipment argument, and GatchaStart branches on which
        // argument is set.
        StartCoroutine(GatchaStart(rangerData, null, GachaType.GoldRanger));
    }

    /// <summary>
    /// 레인저 캐쉬 뽑기
    /// </summary>
    private void RangerCashGacha()
    {
        CostData costData = Persistent.Static.CostDataManager.GetCostData("PREMIUM_GACHA");

        // Cash shortfalls use their own texts, and yes leads to GoCashStore.
        if (MyData.Cash < costData.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
            string message = this.StringDataManager.GetText(7089, costData.Price - MyData.Cash);
            messagePanel.SetMessage(message);
            messagePanel.SetTitle(this.StringDataManager.GetText(7088));
            messagePanel.SetConfirmButton(GoCashStore);

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }
        // The cash is deducted and the cash label refreshed before the grade is rolled.
        MyData.ConsumeCash(costData);
        this.GoodsObjects.Cash.text = MyData.Cash.ToString();

        Grade grade = this.GetGradeGacha(GachaType.CashRanger);
        RangerDesc rangerDesc = Persistent.Static.RangerDescManager.GetRandomRangerDesc(grade);
        RangerData rangerData = MyData.AddNewRanger(rangerDesc);

        Debug.Log("ID = " + rangerDesc.Id + "  Grade = " + rangerDesc.Grade + "     " + rangerDesc.RangerModel);


        StartCoroutine(GatchaStart(rangerData, null, GachaType.CashRanger));
    }

    /// <summary>
    /// 연속 레인저 캐쉬 뽑기
    /// </summary>
    private void ContinuousRangerGacha()
    {
        // One bundle price pays for all ten rangers drawn below.
        CostData costData = Persistent.Static.CostDataManager.GetCostData("BUNDLE_GACHA");

        if (MyData.Cash < costData.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
            string message = this.StringDataManager.GetText(7089, costData.Price - MyData.Cash);
            messagePanel.SetMessage(message);
            messagePanel.SetTitle(this.StringDataManager.GetText(7088));
            messagePanel.SetConfirmButton(GoCashStore);

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }
        MyData.ConsumeCash(costData);
        this.GoodsObjects.Cash.text = MyData.Cash.ToString();

        // The list is cleared first, so it holds only this bundle's nine draws and not those of an
        // earlier bundle.
        this.ContinuousGachaRangerDescList.Clear();
        // Nine draws use the CashRanger weights, and each ranger is added to MyData and recorded
        // in ContinuousGachaRangerDescList.
        for (int i = 0; i < 9; i++)
        {
            Grade tempGrade = this.GetGradeGacha(GachaType.CashRanger);
            RangerDesc tempRangerDesc = Persistent.Static.RangerDescManager.GetRandomRangerDesc(tempGrade);
            RangerData tempRangerData = MyData.AddNewRanger(tempRangerDesc);

            Debug.Log("ID = " + tempRangerDesc.Id + "  Grade = " + tempRangerDesc.Grade + "     " + tempRangerDesc.RangerModel);

            this.ContinuousGachaRangerDescList.Add(tempRangerDesc);
        }

        // The tenth ranger is fixed at grade S without a roll. It is the only RangerData passed to
        // GatchaStart and is shown as the main result.
        Grade grade = Grade.S;
        RangerDesc rangerDesc = Persistent.Static.RangerDescManager.GetRandomRangerDesc(grade);
        RangerData rangerData = MyData.AddNewRanger(rangerDesc);

        Debug.Log("ID = " + rangerDesc.Id + "  Grade = " + rangerDesc.Grade + "     " + rangerDesc.RangerModel);


        StartCoroutine(GatchaStart(rangerData, null, GachaType.ContinuousRanger));
    }

    /// <summary>
    /// 장비 골드 뽑기
    /// </summary>
    private void EquipmentGoldGacha()
    {
        // The gold equipment draw uses the same NORMAL_GACHA price row as the gold ranger draw.
        CostData costData = Persistent.Static.CostDataManager.GetCostData("NORMAL_GACHA");

        if (MyData.Gold < costData.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
            string message = this.StringDataManager.GetText(7087, costData.Price - MyData.Gold);
            messagePanel.SetTitle(this.StringDataManager.GetText(7086));
            messagePanel.SetMessage(message);
            messagePanel.SetConfirmButton(GoGoldStore);

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }
        MyData.ConsumeGold(costData);
        this.GoodsObjects.Gold.text = MyData.Gold.ToString();

        Grade grade = this.GetGradeGacha(GachaType.GoldEquipment);
        // AddNewEquipItem's result is not kept; the desc itself is what GatchaStart receives and
        // shows.
        EquipItemDesc equipItemDesc = Persistent.Static.EquipItemManager.GetRandomEquipItemDesc(grade);
        MyData.AddNewEquipItem(equipItemDesc);

        Debug.Log("ID = " + equipItemDesc.Id + "   Grade = " + equipItemDesc.Grade + "    " + equipItemDesc.ItemIconName);


        StartCoroutine(GatchaStart(null, equipItemDesc, GachaType.GoldEquipment));
    }

    /// <summary>
    /// 장비 캐쉬 뽑기
    /// </summary>
    private void EquipmentCashGacha()
    {
        CostData costData = Persistent.Static.CostDataManager.GetCostData("PREMIUM_GACHA");

        // The shortfall handling here matches the cash ranger draw, with the same texts and store
        // link.
        if (MyData.Cash < costData.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.YesNo);
            string message = this.StringDataManager.GetText(7089, costData.Price - MyData.Cash);
            messagePanel.SetMessage(message);
            messagePanel.SetTitle(this.StringDataManager.GetText(7088));
            messagePanel.SetConfirmButton(GoCashStore);

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }
        MyData.ConsumeCash(costData);
        this.GoodsObjects.Cash.text = MyData.Cash.ToString();

        Grade grade = this.GetGradeGacha(GachaType.CashEquipment);
        EquipItemDesc equipItemDesc = Persistent.Static.EquipItemManager.GetRandomEquipItemDesc(grade);
        MyData.AddNewEquipItem(equipItemDesc);

        Debug.Log("ID = " + equipItemDesc.Id + "   Grade = " + equipItemDesc.Grade + "    " + equipItemDesc.ItemIconName);

        StartCoroutine(GatchaStart(null, equipItemDesc, GachaType.CashEquipment));
    }


    /// <summary>
    /// Point draws give equipment but roll with the RewardPoint weight column.
    /// </summary>
    private void RewardPointGacha()
    {
        CostData costData = Persistent.Static.CostDataManager.GetCostData("POINT_GACHA");

        // The shortfall panel is Confirm type with no confirm callback, so unlike gold and cash
        // there is no store link.
        if (MyData.RewardPoint < costData.Price)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
            string message = this.StringDataManager.GetText(7287, costData.Price - MyData.RewardPoint);
            messagePanel.SetMessage(message);
            messagePanel.SetTitle(this.StringDataManager.GetText(7286));
            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_coinfail");
            return;
        }
        // ConsumeRewardPoint takes an int, so Price is cast before it is passed.
        MyData.ConsumeRewardPoint((int)costData.Price);
        this.GoodsObjects.RewardPoint.text = MyData.RewardPoint.ToString();

        Grade grade = this.GetGradeGacha(GachaType.RewardPoint);
        EquipItemDesc equipItemDesc = Persistent.Static.EquipItemManager.GetRandomEquipItemDesc(grade);
        MyData.AddNewEquipItem(equipItemDesc);

        Debug.Log("ID = " + equipItemDesc.Id + "   Grade = " + equipItemDesc.Grade + "    " + equipItemDesc.ItemIconName);

        StartCoroutine(GatchaStart(null, equipItemDesc, GachaType.RewardPoint));
    }

    /// <summary>
    /// Plays the draw presentation over several frames: it saves, slides the chosen panel, runs a
    /// 2-second start effect, and shows the result. It then plays a 2-second end effect while
    /// restoring the audio volume. Exactly one of rangerData and equipItemDesc is expected to be
    /// set.
    /// </summary>
    private IEnumerator GatchaStart(RangerData rangerData, EquipItemDesc equipItemDesc, GachaType gachaType)
    {
        // The save happens before the first yield, so the charge and the new ranger or item are
        // stored before any animation frame runs.
        MyData.Save(false);
        // The point label is refreshed for every draw type, not only point draws.
        this.GoodsObjects.RewardPoint.text = MyData.RewardPoint.ToString();

        this.GachaObjects.BlackBG.gameObject.SetActive(true);

        // All six gacha panels and their six Etc objects are hidden, so only the chosen panel
        // shows during the animation. They are all turned back on near the end.
        this.GachaObjects.GoldRangerGacha.SetActive(false);
        this.GachaObjects.GoldGemGacha.SetActive(false);
        this.GachaObjects.CashRangerGacha.SetActive(false);
        this.GachaObjects.CashGemGacha.SetActive(false);
        this.GachaObjects.ContinuousRangerGacha.SetActive(false);
        this.GachaObjects.RewardPointGacha.SetActive(false);

        this.GachaObjects.RangerGoldGachaEtc.SetActive(false);
        this.GachaObjects.RangerCashGachaEtc.SetActive(false);
        this.GachaObjects.EquipmentGoldGachaEtc.SetActive(false);
        this.GachaObjects.EquipmentCashGachaEtc.SetActive(false);
        this.GachaObjects.ContinuousRangerGachaEtc.SetActive(false);
        this.GachaObjects.RewardPointGachaEtc.SetActive(false);

        // One panel is chosen by gacha type. Gold draws play the normal sound and every other type
        // plays the rare sound.
        GameObject targetGacha = null;
        if (gachaType == GachaType.GoldRanger)
        {
            this.GachaObjects.GoldRangerGacha.SetActive(true);
            targetGacha = this.GachaObjects.GoldRangerGacha.gameObject;

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_nomal");
        }
        else if (gachaType == GachaType.GoldEquipment)
        {
            this.GachaObjects.GoldGemGacha.SetActive(true);
            targetGacha = this.GachaObjects.GoldGemGacha.gameObject;

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_nomal");
        }
        else if (gachaType == GachaType.CashRanger)
        {
            this.GachaObjects.CashRangerGacha.SetActive(true);
            targetGacha = this.GachaObjects.CashRangerGacha.gameObject;

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_rare");
        }
        else if (gachaType == GachaType.CashEquipment)
        {
            this.GachaObjects.CashGemGacha.SetActive(true);
            targetGacha = this.GachaObjects.CashGemGacha.gameObject;

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_rare");
        }
        else if (gachaType == GachaType.ContinuousRanger)
        {
            this.GachaObjects.ContinuousRangerGacha.SetActive(true);
            targetGacha = this.GachaObjects.ContinuousRangerGacha.gameObject;

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_rare");
        }
        else if (gachaType == GachaType.RewardPoint)
        {
           this.GachaObjects.RewardPointGacha.SetActive(true);
            targetGacha = this.GachaObjects.RewardPointGacha.gameObject;

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_rare");
        }

        // The volume is faded with 30 here, with the result clip's length later, and with 0 when
        // the info screen closes.
        SetFadeOutVolume(30);

        // The starting position is saved so the panel can return there once the effect ends.
        Vector3 originalPosition = targetGacha.transform.localPosition;
        
        // The panel moves 10 units per frame toward x = 1. Example: from x = 35 it steps to 25,
        // 15, 5 and −5, stops because −5 < 1, and is then snapped to 1.
        float targetX = 1.0f;
        bool isLeftMove = false;
        if (targetX <= targetGacha.transform.localPosition.x)
        {
            isLeftMove = true;
        }
        else
        {
            isLeftMove = false;
        }

        if (isLeftMove)
        {
            while (targetGacha.transform.localPosition.x >= targetX)
            {
                Vector3 localPosition = targetGacha.transform.localPosition;
                localPosition.x -= 10;
                // z is forced to −20 on every step, which keeps that depth while the panel is
                // moved.
                localPosition.z = -20.0f;
                targetGacha.transform.localPosition = localPosition;

                yield return null;
            }
        }
        else
        {
            while (targetGacha.transform.localPosition.x <= targetX)
            {
                Vector3 localPosition = targetGacha.transform.localPosition;
                localPosition.x += 10;
                localPosition.z = -20.0f;
                targetGacha.transform.localPosition = localPosition;
                    
                yield return null;
            }
        }
        {
            // Stepping by 10 overshoots, so x is set exactly to targetX. The z of −20 from the
            // loop is kept.
            Vector3 localPosition = targetGacha.transform.localPosition;
            localPosition.x = targetX;
            targetGacha.transform.localPosition = localPosition;
        }
        
        // 가차 이펙트
        GameObject effect = null;
        // Gold draws use the Energy start effect and all other draws use the plain one.
        if (gachaType == GachaType.GoldEquipment || gachaType == GachaType.GoldRanger)
        {
            effect = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/GatchaStart_Energy");   
        }
        else
        {
            effect = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/GatchaStart");
        }

        // The effect goes on the ranger layer at a fixed world position.
        effect.layer = (int)Const.RangerLayer;
        effect.transform.position = new Vector3(-0.1f, -9.35f, 0.0f);

        // The ranger camera's depth is raised to 10; OnClickCloseInfoScreen sets it back to 5 when
        // the ranger info view is open.
        this.MenuObjects.RangerCamera.depth = 10;

        // The start effect runs for 2 seconds of frame time, counted down by Time.deltaTime.
        float effectDuration = 2.0f;               

        while (0.0f < effectDuration)
        {
            // Once 0.5 s have passed (under 1.5 s left), the dialog appears for a grade-S ranger
            // only; its text is set again on each later frame. Equipment draws of grade S do not
            // get this dialog.
            if (effectDuration < 1.5f && rangerData != null && rangerData.RangerDesc.Grade == Grade.S)
            {
                this.GachaObjects.GachDialog.gameObject.SetActive(true);
                this.GachaObjects.GachDialogLabel.gameObject.SetActive(true);

                this.GachaObjects.GachDialogLabel.text = this.StringDataManager.GetText(7191);
            }

            effectDuration -= Time.deltaTime;

            yield return null;
        }  

        // The start effect is removed right away, and the panel returns to the position saved
        // before the slide.
        GameObject.DestroyImmediate(effect);
        targetGacha.transform.localPosition = originalPosition;

        this.GachaObjects.BlackBG.gameObject.SetActive(false);
        this.GachaObjects.GachDialog.gameObject.SetActive(false);
        this.GachaObjects.GachDialogLabel.gameObject.SetActive(false);

        
        // Ranger draws fill TargetRangerData and open the ranger view. The bundle draw also passes
        // a third true argument, and equipment draws fill TargetEquipItemDesc.
        if (gachaType == GachaType.GoldRanger || gachaType == GachaType.CashRanger)
        {
            this.SetTargetRangerData(rangerData);
            ShowRangerInfo(false, true);
        }
        else if (gachaType == GachaType.ContinuousRanger)
        {
            this.SetTargetRangerData(rangerData);
            ShowRangerInfo(false, true, true);
        }
        else if (gachaType == GachaType.RewardPoint)
        {
            // Point draws pass an equipment desc, so the equipment branch is the one taken for
            // them.
            if (equipItemDesc != null)
            {
                SetTargetEquipItemDesc(equipItemDesc);
                ShowEquipItem(true);
            }
            else
            {
                this.SetTargetRangerData(rangerData);
                ShowRangerInfo(false, true);
            }
        }
        else
        {
            SetTargetEquipItemDesc(equipItemDesc);
            ShowEquipItem(true);
        }

        // A grade-S result plays the rare "get" sound; any other grade plays the normal one.
        // Ranger results are checked before equipment results.
        AudioSource controller = null;

        if (rangerData != null)
        {
            if (rangerData.RangerDesc.Grade == Grade.S)
            {
                controller = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_rare_get");
            }
            else
            {
                controller = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_nomal_get");
            }
        }
        else if (equipItemDesc != null)
        {
            if (equipItemDesc.Grade == Grade.S)
            {
                controller = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_rare_get");
            }
            else
            {
                controller = SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_gacha_nomal_get");
            }
        }

        
        // The clip length is both passed to SetFadeOutVolume and counted down below to decide when
        // to restore the volume.
        float soundDuration = controller.clip.length;
        SetFadeOutVolume(soundDuration);

        // All twelve gacha objects are turned on no matter what state they had before the draw.
        this.GachaObjects.GoldRangerGacha.SetActive(true);
        this.GachaObjects.GoldGemGacha.SetActive(true);
        this.GachaObjects.CashRangerGacha.SetActive(true);
        this.GachaObjects.CashGemGacha.SetActive(true);
        this.GachaObjects.ContinuousRangerGacha.SetActive(true);
        this.GachaObjects.RewardPointGacha.SetActive(true);
        
        this.GachaObjects.RangerGoldGachaEtc.SetActive(true);
        this.GachaObjects.RangerCashGachaEtc.SetActive(true);
        this.GachaObjects.EquipmentGoldGachaEtc.SetActive(true);
        this.GachaObjects.EquipmentCashGachaEtc.SetActive(true);
        this.GachaObjects.ContinuousRangerGachaEtc.SetActive(true);
        this.GachaObjects.RewardPointGachaEtc.SetActive(true);

        // The end effect sits at its own fixed position on the ranger layer and lasts for the
        // 2-second loop below.
        GameObject endEffect = Persistent.Static.ObjectLoadManager.GetGameObject("Effect/GatchaEnd");

        endEffect.layer = (int)Const.RangerLayer;
        endEffect.transform.position = new Vector3(1.2f, -10.95f, 0.5f);

        // Each frame both timers shrink. Once the clip's length has passed, the object's audio
        // volume goes back to 1.0. With a clip longer than 2 s the loop ends before that happens.
        float duration = 2.0f;
        while (0.0f < duration)
        {
            duration -= Time.deltaTime;
            soundDuration -= Time.deltaTime;
            if (soundDuration <= 0.0f)
                gameObject.audio.volume = 1.0f;

            yield return null;
        }

        // Destroy, unlike the DestroyImmediate above, removes the end effect at the end of the
        // frame.
        Destroy(endEffect);
    }


    /// <summary>
    /// 골드 상점으로 이동
    /// </summary>
    private void GoGoldStore()
    {
        // Used as the confirm callback on the gold shortfall panel.
        OnClickGoldStore();
    }

    /// <summary>
    /// 캐쉬 상점으로 이동
    /// </summary>
    private void GoCashStore()
    {
        // Used as the confirm callback on the cash shortfall panels.
        OnClickCashStore();
    }

    /// <summary>
    /// 빈 슬롯이 있는지 체크
    /// </summary>
    private bool HaveEmptySlot(bool isRangerSlot)
    {
        // The result is true for both ranger and equipment slots, so every caller's slot check
        // passes.
        return true;
    }

    /// <summary>
    /// Draws a float in [0, 100] and compares it against cumulative weight thresholds from the top
    /// down: S, then A, then B, else C. Example with S = 5, A = 15 and B = 30: S above 95, A above
    /// 80, B above 50, and C otherwise, so a roll of 87 gives A. Weights that sum past 100 push
    /// thresholds below 0 and make C unreachable.
    /// </summary>
    private Grade GetGradeGacha(GachaType gachaType, bool isEqupItem = false)
    {        
        // Unity's float Random.Range includes both ends, so 100 can be drawn, and with a positive
        // S weight 100 gives S.
        float randomGrade = Random.Range(0.0f, 100);
        GradeWeight weightS = Persistent.Static.GradeWeightManager.GetGradeWeight(Grade.S);
        GradeWeight weightA = Persistent.Static.GradeWeightManager.GetGradeWeight(Grade.A);
        GradeWeight weightB = Persistent.Static.GradeWeightManager.GetGradeWeight(Grade.B);

        // The branches differ only in the weight column they read: item or ranger, cash or gold,
        // or reward point.
        if (gachaType == GachaType.CashEquipment)
        {
            if (randomGrade > (100.0f - weightS.ItemCashWeight))
                return Grade.S;
            else if (randomGrade > (100.0f - weightA.ItemCashWeight - weightS.ItemCashWeight))
                return Grade.A;
            else if (randomGrade > (100.0f - weightB.ItemCashWeight - weightA.ItemCashWeight - weightS.ItemCashWeight))
                return Grade.B;
            else
                return Grade.C;

        }
        else if (gachaType == GachaType.CashRanger)
        {
            if (randomGrade > (100.0f - weightS.GachaCashWeight))
                return Grade.S;
            else if (randomGrade > (100.0f - weightA.GachaCashWeight - weightS.GachaCashWeight))
                return Grade.A;
            else if (randomGrade > (100.0f - weightB.GachaCashWeight - weightA.GachaCashWeight - weightS.GachaCashWeight))
                return Grade.B;
            else
                return Grade.C;
        }
        else if (gachaType == GachaType.GoldEquipment)
        {
            if (randomGrade > (100.0f - weightS.ItemGoldWeight))
                return Grade.S;
            else if (randomGrade > (100.0f - weightA.ItemGoldWeight - weightS.ItemGoldWeight))
                return Grade.A;
            else if (randomGrade > (100.0f - weightB.ItemGoldWeight - weightA.ItemGoldWeight - weightS.ItemGoldWeight))
                return Grade.B;
            else
                return Grade.C;
        }
        else if (gachaType == GachaType.GoldRanger)
        {
            if (randomGrade > (100.0f - weightS.GachaGoldWeight))
                return Grade.S;
            else if (randomGrade > (100.0f - weightA.GachaGoldWeight - weightS.GachaGoldWeight))
                return Grade.A;
            else if (randomGrade > (100.0f - weightB.GachaGoldWeight - weightA.GachaGoldWeight - weightS.GachaGoldWeight))
                return Grade.B;
            else
                return Grade.C;
        }
        else
        {
            // RewardPoint, and any type not matched above, uses the RewardPointWeight column.
            if (randomGrade > (100.0f - weightS.RewardPointWeight))
                return Grade.S;
            else if (randomGrade > (100.0f - weightA.RewardPointWeight - weightS.RewardPointWeight))
                return Grade.A;
            else if (randomGrade > (100.0f - weightB.RewardPointWeight - weightA.RewardPointWeight - weightS.RewardPointWeight))
                return Grade.B;
            else
                return Grade.C;
        }
                
    }

    public string PrevAttack { get; set; }
    public string PrevAttackSpeed { get; set; }

    public bool IsGradeUp { get; set; }

    /// <summary>
    /// 최대 레벨 팝업이 예약됬는지
    /// </summary>
    public bool IsReserveMaxLevelPopup { get; set; }

    /// <summary>
    /// 강화 정보 화면 UI 초기화
    /// </summary>
    private void InitInfoScreenUI()
    {
        // The close and confirm buttons both run OnClickCloseInfoScreen, so both tear down the
        // screen the same way.
        UIHelper.RegisterUIButtonHandler(this.InfoScreenObjects.CloseButton, gameObject, OnClickCloseInfoScreen, UIButtonMessage.Trigger.OnClick);
        UIHelper.RegisterUIButtonHandler(this.InfoScreenObjects.ConfirmButton, gameObject, OnClickCloseInfoScreen, UIButtonMessage.Trigger.OnClick);
        // The upgrade button goes through OnPressContinueRangerUpgrade, which forwards to
        // OnPressRangerUpgrade.
        UIHelper.RegisterUIButtonHandler(this.InfoScreenObjects.UpgradeButton, gameObject, OnPressContinueRangerUpgrade, UIButtonMessage.Trigger.OnClick);

        this.InfoScreenObjects.ConfirmButtonLabel.text = this.StringDataManager.GetText(7061);
        this.InfoScreenObjects.AttackLabel.text = this.StringDataManager.GetText(7037);
        this.InfoScreenObjects.AttackSpeedLabel.text = this.StringDataManager.GetText(7038);
        this.InfoScreenObjects.UpgradeButtonLabel.text = this.StringDataManager.GetText(7272);
    }

    /// <summary>
    /// 레인저 강화 버튼을 누른다
    /// </summary>
    private void OnPressContinueRangerUpgrade()
    {
        OnPressRangerUpgrade();
    }

    /// <summary>
    /// 정보 화면 초기화
    /// </summary>
    private void ClearInfoScreen()
    {
        // Clears the info screen: it hides the item image and all five skill icons and
        // backgrounds, and blanks their labels. It also hides the upgrade button and the
        // bundle-draw info, then resets the ability label and the title text.
        this.InfoScreenObjects.ItemImage.enabled = false;

        this.InfoScreenObjects.Skill1Icon.enabled = false;
        this.InfoScreenObjects.Skill2Icon.enabled = false;
        this.InfoScreenObjects.Skill3Icon.enabled = false;
        this.InfoScreenObjects.Skill4Icon.enabled = false;
        this.InfoScreenObjects.Skill5Icon.enabled = false;

        this.InfoScreenObjects.Skill1BG.enabled = false;
        this.InfoScreenObjects.Skill2BG.enabled = false;
        this.InfoScreenObjects.Skill3BG.enabled = false;
        this.InfoScreenObjects.Skill4BG.enabled = false;
        this.InfoScreenObjects.Skill5BG.enabled = false;

        this.InfoScreenObjects.Skill1Label.text = string.Empty;
        this.InfoScreenObjects.Skill2Label.text = string.Empty;
        this.InfoScreenObjects.Skill3Label.text = string.Empty;
        this.InfoScreenObjects.Skill4Label.text = string.Empty;
        this.InfoScreenObjects.Skill5Label.text = string.Empty;

        this.InfoScreenObjects.UpgradeButton.SetActive(false);
        this.InfoScreenObjects.ContinuousGachaInfo.SetActive(false);

        this.InfoScreenObjects.AbilityLabel.text = this.StringDataManager.GetText(7034);
        this.InfoScreenObjects.Title.text = this.StringDataManager.GetText(7113);
    }

    /// <summary>
    /// 도감의 레인저 정보를 보여준다
    /// </summary>
    private void SetDictionaryRangerInfo(RangerData rangerData)
    {
        // Dictionary views pass false as the second ShowRangerInfo argument, where gacha results
        // pass true.
        this.InfoScreenObjects.InfoScreen.SetActive(true);

        SetTargetRangerData(rangerData);
        ShowRangerInfo(false, false);
    }
    
    /// <summary>
    /// 도감의 장비 정보를 보여준다
    /// </summary>
    private void SetDictionaryEquipmentInfo(EquipItemDesc equipItemDesc)
    {
        this.InfoScreenObjects.InfoScreen.SetActive(true);
        // The item slots are shown only for equipment, and OnClickCloseInfoScreen hides them
        // again.
        this.InfoScreenObjects.ItemSlots.SetActive(true);

        SetTargetEquipItemDesc(equipItemDesc);        
        // The dictionary passes false to ShowEquipItem, where gacha results pass true.
        ShowEquipItem(false);
    }

    /// <summary>
    /// 정보 화면 닫기 버튼을 눌렀을 때
    /// </summary>
    private void OnClickCloseInfoScreen()
    {    
        // 정보화면에서 오브젝트를 보여주기 위해 생성했던 아이템 아이템들 삭제
        Transform[] objects = this.InfoScreenObjects.RangerInfoListRoot.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the root's own transform, so the entry whose game
        // object is RangerInfoListRoot is skipped and every other entry is destroyed.
        for (int i = 0; i < objects.Length; i++)
        {
            if (this.InfoScreenObjects.RangerInfoListRoot != objects[i].gameObject)
                GameObject.Destroy(objects[i].gameObject);
        }


        // The faded volume set during the draw is replaced by a fade with 0 on close.
        SetFadeOutVolume(0);

        this.InfoScreenObjects.InfoScreen.SetActive(false);

        // Resetting the scale component, if there is one, lets its effect start over the next time
        // the screen opens.
        UIScaleIncreaseComponent scaleComponent = this.InfoScreenObjects.InfoScreen.GetComponent<UIScaleIncreaseComponent>();
        if (scaleComponent != null)
            scaleComponent.Reset();

        this.InfoScreenObjects.ItemSlots.SetActive(false);

        // The ranger model built for the info screen is destroyed and the reference cleared, so a
        // new one can be set next time.
        if (TargetRanger != null)
        {
            GameObject.Destroy(TargetRanger.GameObject);
            TargetRanger = null;
        }

        // If the ranger info view is still open under this screen, its camera depth goes back to 5
        // and the selected ranger is shown again. Otherwise the popup UI is turned off unless the
        // dictionary is open.
        if (RangerInfoObjects.RangerInfo.active)
        {
            // 장비뽑기후 레인져 정보창으로 갔을때 카메라
            this.MenuObjects.RangerCamera.depth = 5;

            // 강화에 들어가며 꺼졌던 레인저를 다시 보여준다
            this.SelectRanger.GameObject.SetActive(true);
        }
        else if (InfoDictionaryObjects.InfoDictionary.active == false)
        {
            SetPopUpUI(false);
        }

        // A reserved max-level popup is shown once here. If no panel could be created, the method
        // returns before clearing the flag or running the check below.
        if (this.IsReserveMaxLevelPopup)
        {
            MessagePanelComponent messagePanel = MessagePanelComponent.CreateMessagePanel();
            if (messagePanel == null)
                return;

            messagePanel.SetVisibleUI(MessagePanelComponent.MessageType.Confirm);
            messagePanel.SetMessage(this.StringDataManager.GetText(7220));
            messagePanel.SetTitle(this.StringDataManager.GetText(7219));

            messagePanel.SetGoodsIcon("Cash");
            // The cash label reads "X 5" for grade S and "X 2" for grade A; for other grades no
            // label is set.
            if (this.SelectRanger.RangerDesc.Grade == Grade.S)
                messagePanel.SetGoodsLabel("X 5");
            else if (this.SelectRanger.RangerDesc.Grade == Grade.A)
                messagePanel.SetGoodsLabel("X 2");

            // The flag is cleared so the popup does not show again on the next close.
            this.IsReserveMaxLevelPopup = false;

            // The cash label is refreshed from MyData while the popup is shown.
            this.GoodsObjects.Cash.text = MyData.Cash.ToString();

            SoundHelper.Sound.PlayAudioClip("Sound/SFX/ui_giftcoin");
        }

        // With neither the dictionary nor the ranger info view open, the popup UI is turned off
        // and the rangers are shown again.
        if (InfoDictionaryObjects.InfoDictionary.active == false && RangerInfoObjects.RangerInfo.active == false)
        {
            SetPopUpUI(false);
            this.IsVisibleRanger(true);
        }
    }

    /// <summary>
    /// 타겟 레인저를 결정한다
    /// </summary>
    private void SetTargetRangerData(RangerData targetRangerData)
    {
        // Stores the ranger that the next ShowRangerInfo call displays; both the gacha and the
        // dictionary set it first.
        this.TargetRangerData = targetRangerData;
    }

    /// <summary>
    /// 타겟 장비를 결정한다
    /// </summary>
    private void SetTargetEquipItemDesc(EquipItemDesc equipItemDesc)
    {
        // Stores the equipment that the next ShowEquipItem call displays; both the gacha and the
        // dictionary set it first.
        this.TargetEquipItemDesc = equipItemDesc;
    }
}
