/*
 * Full-screen map that replaces the game view with a map camera. Open activates the map group,
 * centers the map on the player, turns off fog, pauses the game, closes the rain effect and hides
 * the main camera. Close reopens the gameplay view and then restores those settings. Pointer drags
 * become per-event move or rotate amounts on the Map component, which are zeroed on release.
 * Update projects the player and, once found, the home door onto icons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIMapView : UIBase, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [UIItemAttribute("btnClose")]
    private Button btnClose;

    [UIItemAttribute("btnGetMy")]
    private Button btnGetMy;

    [UIItemAttribute("togRotate")]
    private Toggle togRotate;

    [UIItemAttribute("picPlayer")]
    private RectTransform picPlayer;

    [UIItemAttribute("picHome")]
    private RectTransform picHome;

    Camera camera;

    Transform tranPlayer;

    Transform tranGroupMap;

    Map map;
    protected override void InitView()
    {
        base.InitView();

        tranGroupMap = SingletonMono<GameManager>.Instance.tranGroupMap;

        // Expects a child named MapCamera with a Map component under the map group.
        map = tranGroupMap.Find("MapCamera").GetComponent<Map>();
        GameTool.SetBtnFunc(btnClose, OnBtnCloseClick);
        GameTool.SetBtnFunc(btnGetMy, OnBtnGetMyClick);
        togRotate.onValueChanged.AddListener(OnTogRotateValueChanged);

        // Sets isRotate from the toggle's starting state, because the listener fires only on later
        // changes.
        OnTogRotateValueChanged(togRotate.isOn);

        camera = SingletonMono<GameManager>.Instance.mapCamera;

        tranPlayer = SingletonMono<GameManager>.Instance.Player.transform;
    }

    bool isRotate;

    private void OnTogRotateValueChanged(bool isOn)
    {
        isRotate = isOn;
    }

    private void OnBtnGetMyClick()
    {
        map.MoveToPoint(SingletonMono<GameManager>.Instance.Player.transform.position);
    }

    private void OnBtnCloseClick()
    {
        Close(0);
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);

        tranGroupMap.gameObject.SetActive(true);
        OnBtnGetMyClick();
        RenderSettings.fog = false;
        SingletonMono<GameManager>.Instance.IsGamePause = true;
        SingletonMono<GameManager>.Instance.RainAndLightning.Close();
        SingletonMono<GameManager>.Instance.mainCamera.gameObject.SetActive(false);

    }

    protected override async void Close(float time)
    {
        base.Close(time);
        tranGroupMap.gameObject.SetActive(false);
       // Fog, pause, rain and the main camera are restored only after the gameplay view's Open
       // completes.
       await SingleBase<UIManager>.getInstance.Open<UIGamePlayView>();

        RenderSettings.fog = true;
        SingletonMono<GameManager>.Instance.IsGamePause = false;
        SingletonMono<GameManager>.Instance.RainAndLightning.Open();
        SingletonMono<GameManager>.Instance.mainCamera.gameObject.SetActive(true);
    }

    Vector2 posStart;

    public void OnPointerDown(PointerEventData eventData)
    {
        posStart = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Zeroing all four values stops the map once the pointer lifts.
        map.moveX = 0;
        map.moveY = 0;
        map.rotateX = 0;
        map.rotateY = 0;
    }

    Vector3 offsetPos;

    public void OnDrag(PointerEventData eventData)
    {
        // posStart is set to the current position at the end, so each call uses the delta since
        // the previous drag event.
        offsetPos = eventData.position - posStart;

        if (isRotate)
        {
            // For example, a 30-pixel drag to the right gives rotateX 3 in rotate mode or moveX
            // -10 in move mode; move values are negated, the horizontal rotate value is not.
            map.rotateX = offsetPos.x / 10;
            map.rotateY = -offsetPos.y / 10;

        }
        else
        {
            map.moveX = -offsetPos.x / 3;
            map.moveY = -offsetPos.y / 3;
        }

        posStart = eventData.position;

    }

    Vector3 posNew;

    WorldDoor worldDoor;

    protected override void Update()
    {
        base.Update();

        if (SingletonMono<GameManager>.Instance.Player && camera!=null)
        {
            posNew = GameTool.WorldToUI(tranPlayer.position, camera);

            picPlayer.position = posNew;

            //获取地图的家 家门
            if(worldDoor==null)
            {
                // The door is searched by name each frame until found, then cached;
                // GameObject.Find returns only active objects.
                var doorGo = GameObject.Find("WorldDoor");
                if(doorGo)
                {
                    worldDoor = doorGo.GetComponent<WorldDoor>();
                }
            }

            //有家
            if (worldDoor !=null)
            {
                picHome.gameObject.SetActive(true);
                picHome.position = GameTool.WorldToUI(worldDoor.transform.position, camera);
            }
            else
            {
                picHome.gameObject.SetActive(false);
            }

        }

    }

}
