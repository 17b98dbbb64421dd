/*
 * Edits the user's region as up to three nested levels under the user's country. Display wires
 * Submit and Back, splits the stored region string into firstKey, secondKey and thirdKey, and
 * fills the first list. The first two lists' drop callbacks store their key and fill the next list
 * from LocListHelper.ReadLocalXML, keyed by the levels above. A null drop clears that level and
 * every level below it. Submit saves the three keys as an array.
 */
using System.Collections.Generic;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.UI;

// 我的-地区-活动
public class EditRegionPanel : BaseUIForm
{
    public Button SubmitBtn, BackBtn;
    public StepScrollRect FirstScroll, SecondScroll, ThirdScroll;

    public string Country;
    /// <summary>
    /// Each key is both the preselected label of its list and a lookup key for the next level, so
    /// it must match an entry's text exactly.
    /// </summary>
    public string firstKey, secondKey, thirdKey;

    public override void Display()
    {
        base.Display();
        SubmitBtn.onClick.AddListener(() =>
        {
            Singleton<LoginUserManager>.getSingleton().User.SetRegion(new string[] { firstKey, secondKey, thirdKey });
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditRegionPanel);

        });
        BackBtn.onClick.AddListener(() =>
        {
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditRegionPanel);
        });
        Country = Singleton<LoginUserManager>.getSingleton().User.GetCountry();
        // Splitting on single spaces keeps empty parts in place: "A  C" becomes "A", "" and "C",
        // which sets firstKey and thirdKey and skips the second level. Parts past the third are
        // ignored, and keys are overwritten only by non-empty parts.
        var region = Singleton<LoginUserManager>.getSingleton().User.GetRegion().Split(new char[] { ' ' });
        for (var i = 0; i < region.Length; i++)
        {
            if (!string.IsNullOrEmpty(region[i]))
            {
                switch (i)
                {
                    case 0:
                        firstKey = region[i];
                        break;
                    case 1:
                        secondKey = region[i];
                        break;
                    case 2:
                        thirdKey = region[i];
                        break;
                }
            }
        }
        SetFirstScroll();
    }

    public override void Hiding()
    {
        base.Hiding();
        SubmitBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.RemoveAllListeners();
    }

    private void SetFirstScroll()
    {
        // With no country there is nothing to look up, so no list is filled and the keys stay as
        // loaded.
        if (!string.IsNullOrEmpty(Country))
        {
            var items = new List<object>(LocListHelper.ReadLocalXML(Country).ToArray());
            FirstScroll.OnDropAction = FirstScrolDropAction;
            FirstScroll.InputItemData(items, (obj, data) =>
            {
                obj.GetComponent<Text>().text = data.ToString();
            }, firstKey);
        }
    }

    private void FirstScrolDropAction(object o)
    {
        if (o != null)
        {
            this.firstKey = o.ToString();
            SetSecondScroll();
        }
        else
        {
            // A null drop (an empty list) clears this level's key and the keys below it.
            this.firstKey = this.secondKey = this.thirdKey = string.Empty;
        }
    }

    private void SetSecondScroll()
    {
        // Each level needs every level above it; if a key is missing, this list is left untouched.
        if (!string.IsNullOrEmpty(Country) && !string.IsNullOrEmpty(firstKey))
        {
            var items = new List<object>(LocListHelper.ReadLocalXML(Country, firstKey).ToArray());
            SecondScroll.OnDropAction = SecondScrollDropAction;
            SecondScroll.InputItemData(items, (obj, data) =>
            {
                obj.GetComponent<Text>().text = data.ToString();
            }, secondKey);
        }
    }

    private void SecondScrollDropAction(object o)
    {
        if (o != null)
        {
            this.secondKey = o.ToString();
            SetThirdScroll();
        }
        else
        {
            this.secondKey = this.thirdKey = string.Empty;
        }
    }

    private void SetThirdScroll()
    {
        if (!string.IsNullOrEmpty(Country) && !string.IsNullOrEmpty(firstKey) && !string.IsNullOrEmpty(secondKey))
        {
            var items = new List<object>(LocListHelper.ReadLocalXML(Country, firstKey, secondKey).ToArray());
            ThirdScroll.OnDropAction = ThirdScrollDropAction;
            ThirdScroll.InputItemData(items, (obj, data) =>
            {
                obj.GetComponent<Text>().text = data.ToString();
            }, thirdKey);
        }
    }

    private void ThirdScrollDropAction(object o)
    {
        if (o != null)
        {
            this.thirdKey = o.ToString();
        }
        else
        {
            // The third level has nothing below it, so a null drop clears only its own key.
            this.thirdKey = string.Empty;
        }
    }
}
