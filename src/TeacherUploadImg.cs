/*
 * Lets a teacher choose or take a photo through AndroidInterface, preview it in m_pic, and post it
 * to an HTTP endpoint as base64 text. Photo data arrives later through
 * TeacherEvent.onGetPhotoDataEvent, which is subscribed only between onShow and onHide;
 * OnGetPhotoData parses it into rawData and a sprite. Submit posts rawData with ProgressPanel
 * shown until OnUploadImgResponse runs. The buttons switch between a start state and a picking
 * state.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using cfg;
using Random = UnityEngine.Random;

//上传照片界面
public class TeacherUploadImg : View
{ 
    //脚本工具生成的代码
    private GameObject btn_back;
    private GameObject m_pic;
    private GameObject btn_submit;
    private GameObject btn_album;
    private GameObject btn_takephoto;
    private GameObject btn_start;
    private GameObject m_finish;
    private GameObject btn_delete;

    /// <summary>
    /// Encoded image bytes that are both shown and uploaded; null means no photo, and it is cleared
    /// on show, hide and delete.
    /// </summary>
    private byte[] rawData;
    private Image image;
    /// <summary>
    /// Passed to ProgressPanel both while uploading and while parsing photo data.
    /// </summary>
    private readonly float maxWaitTime = 60;

	protected override void onInit(){
        ClickListener.Get(btn_back).onClick = (go) =>
        {
           ViewMgr.Ins.ShowView<TeacherMainPanel>();
        };
        ClickListener.Get(btn_start).onClick = (go) =>
        {
            m_finish.SetActive(true);
            btn_start.SetActive(false);
            btn_album.SetActive(true);
            btn_takephoto.SetActive(true);
        };
        // Delete clears the photo and preview and puts the buttons back in the start state.
        ClickListener.Get(btn_delete).onClick = (go) =>
        {
            ResetData();
            m_finish.SetActive(false);
            btn_start.SetActive(true);
            btn_album.SetActive(false);
            btn_takephoto.SetActive(false);
        };
        ClickListener.Get(btn_submit).onClick = (go) =>
        {
            // Nothing is sent without photo bytes. The body is form-style text,
            // "roleId=<id>&format=png&data=<base64>", and the base64 is URL-escaped because its
            // '+', '/' and '=' have their own meaning in form encoding.
            if (rawData != null && rawData.Length > 0)
            {
                ViewMgr.Ins.ShowTopView<ProgressPanel>(maxWaitTime);
                string url = "https://www.upload-host.example:8080/uploadimg";
                string data = "roleId=" + Singleton<LoginMgr>.Ins.roleId + "&format=png&data=" + WWW.EscapeURL(Convert.ToBase64String(rawData));
                HttpUtil.Post(url, Encoding.UTF8.GetBytes(data), OnUploadImgResponse);
            }else
            {
                AlertBox.Show(Consts.TIP_PHOTO_IS_EMPTY);
            }
        };      
        ClickListener.Get(btn_album).onClick = (go) =>
        {
            Singleton<AndroidInterface>.Ins.OpenAlbum();
        };
        ClickListener.Get(btn_takephoto).onClick = (go) =>
        {
            Singleton<AndroidInterface>.Ins.TakePhoto();
        };
    }

    /// <summary>
    /// ProgressPanel is hidden before anything else in every case. A null response, or any reply
    /// other than exactly "SUCCESS", shows the failure tip.
    /// </summary>
    private void OnUploadImgResponse(byte[] response)
    {
        ViewMgr.Ins.HideView<ProgressPanel>();
        if (response != null)
        {
            string resultStr = Encoding.UTF8.GetString(response);
            if (resultStr.Equals("SUCCESS"))
            {
                AlertBox.Show(Consts.TIP_UPLOAD_PHOTO_SUCCESS);
            }else
            {
                AlertBox.Show(Consts.TIP_UPLOAD_PHOTO_FAIL);
            }
        }
        else
        {
            AlertBox.Show(Consts.TIP_UPLOAD_PHOTO_FAIL);
        }

    }

    protected override void onShow(object param = null, string childView = null){
        // The Image is fetched before ResetData because UpdateImg writes its sprite.
        image = m_pic.GetComponent<Image>();
        ResetData();
        TeacherEvent.onGetPhotoDataEvent += OnGetPhotoData;
        m_finish.SetActive(false);
        btn_start.SetActive(true);
        btn_album.SetActive(false);
        btn_takephoto.SetActive(false);
    }

    protected override void onHide(string childView = null){
        ResetData();
        TeacherEvent.onGetPhotoDataEvent -= OnGetPhotoData;
    }

	protected override void onDestroy(){
    }


    /// <summary>
    /// Expects "width,height,base64", e.g. "640,480,&lt;base64&gt;": text before the first comma
    /// becomes the width, text before the next comma the height, and the rest is decoded. A missing
    /// comma gives IndexOf -1, which makes Substring throw. Null or empty input clears the photo.
    /// </summary>
    private void OnGetPhotoData(string data)
    {
        if (!string.IsNullOrEmpty(data))
        {
            ViewMgr.Ins.ShowTopView<ProgressPanel>(maxWaitTime);
            int index = data.IndexOf(',');
            int width = Convert.ToInt32(data.Substring(0,index));
            data = data.Substring(index + 1);
            index = data.IndexOf(',');
            int height = Convert.ToInt32(data.Substring(0, index));
            data = data.Substring(index + 1);
            rawData = Convert.FromBase64String(data);
            Debug.LogError("After parse width = " + width + " height =" +height + " string length =  " + data.Length + " raw data length =" + rawData.Length);
            UpdateImg(width, height);
            ViewMgr.Ins.HideView<ProgressPanel>();
        }else
        {
            rawData = null;
            UpdateImg(0, 0);
        }
    }

    /// <summary>
    /// width and height only size the new texture; LoadImage resizes it to the decoded image, so
    /// the sprite uses texture.width/height and a centered pivot.
    /// </summary>
    private void UpdateImg(int width,int height)
    {
        if (rawData != null)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.LoadImage(rawData);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        } else
        {
            image.sprite = null;
        }
      
    }

    private void ResetData()
    {
        rawData = null;
        UpdateImg(0, 0);
    }

    /// <summary>
    /// Slots 0–7 of GameObjectData must follow this order; the view then registers with ViewMgr.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData godata = gameObject.GetComponent<GameObjectData>();
        btn_back = godata.GameObjects[0].gameObject;
        m_pic = godata.GameObjects[1].gameObject;
        btn_submit = godata.GameObjects[2].gameObject;
        btn_album = godata.GameObjects[3].gameObject;
        btn_takephoto = godata.GameObjects[4].gameObject;
        btn_start = godata.GameObjects[5].gameObject;
        m_finish = godata.GameObjects[6].gameObject;
        btn_delete = godata.GameObjects[7].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
