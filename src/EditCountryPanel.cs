/*
 * Shows a scrollable list of countries or regions and saves the chosen one to the logged-in user.
 * The first Display builds one item per entry read with no key, wires Back and Finish, and copies
 * the user's current country into CurCountry when a user is present. Later Displays return early
 * because the list is already filled. Items coordinate their check marks through the
 * USER_EDIT_COUNTRY_CHOOSING notification.
 */
using System.Collections.Generic;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.UI;

// 我的-国家或地区-活动
public class EditCountryPanel : BaseUIForm
{
    public ScrollRect scrollRect;
    public GameObject ItemPre;
    public string CurCountry; // 当前选择的国家/地区

    public Button BackBtn, FinishBtn;

    List<string> countryList = new List<string>();

    public override void Display()
    {
        base.Display();
        // Items, button handlers and CurCountry are set up only once, so the buttons wired here
        // keep working across later Displays without being added twice.
        if (countryList.Count > 0)
        {
            return;
        }
        BackBtn.onClick.AddListener(() =>
        {
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditCountryPanel);
        });

        FinishBtn.onClick.AddListener(() =>
        {
            Singleton<LoginUserManager>.getSingleton().User.SetCountry(this.CurCountry);

            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditCountryPanel);
        });

        countryList = LocListHelper.ReadLocalXML(null);
        for (var i = 0; i < countryList.Count; i++)
        {
            var go = Instantiate(ItemPre, scrollRect.content);
            UpdateItem(go, countryList[i]);
        }
        if(Singleton<LoginUserManager>.getSingleton().User != null)
        {
            this.CurCountry = Singleton<LoginUserManager>.getSingleton().User.GetCountry();
        }
    }

    private void UpdateItem(GameObject obj, string country)
    {
        obj.gameObject.SetActive(true);
        obj.GetComponentInChildren<Text>().text = country;
        obj.transform.Find("ChooseIcon").gameObject.SetActive(false);

        obj.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Posting before showing its own icon lets every other item hide its icon; this item's
            // own observer sees a matching label and leaves its icon alone.
            Singleton<Notification>.getSingleton().Post(GameConstant.USER_EDIT_COUNTRY_CHOOSING, country);

            obj.transform.Find("ChooseIcon").gameObject.SetActive(true);
            CurCountry = country;
        });

        Singleton<Notification>.getSingleton().AddObserver(GameConstant.USER_EDIT_COUNTRY_CHOOSING, (o) =>
        {
            if (obj.GetComponentInChildren<Text>().text != (string)o)
            {
                obj.transform.Find("ChooseIcon").gameObject.SetActive(false);
            }
        });


    }

    public override void Hiding()
    {
        base.Hiding();
    }
}
