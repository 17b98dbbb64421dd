/*
 * Test handlers that open the share pop-up with fixed content, or open the course package purchase
 * page.
 */
using Logic;
using UnityEngine;

public class ShareTest : MonoBehaviour {

    public void ShareWechat()
    {
        ((SharePopPanel)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SharePopPanel)).SetShareContent(2, "测试分享1", "http://test001.example/steam/record/619952038460732157");
        Debug.Log("ShareWechat");
    }

    public void ShareWechatMoments()
    {
        ((SharePopPanel)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.SharePopPanel)).SetShareContent(1, "测试分享2", "http://test001.example/steam/record/619952038460732157");
        Debug.Log("ShareWechatMoments");
    }


    public void PurchaseTest()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.CoursePackagePurchasePage);
    }
}
