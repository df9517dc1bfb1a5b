using UnityEngine;

// The game scene's script. It sits on the main camera object "Main" (camera, rigidbody, BGM audio),
// holds what the scene wires in, and hosts GameMain, or MiniGameMain for the bonus stage.
public class GameScene : BaseScene
{
    [System.Serializable]
    public class GameMaterial
    {
        public Material BackgroundMaterial;
        public Material RoadMaterial;
        public Material WallMaterial;
        public Material CharacterMaterial;
    }

    [System.Serializable]
    public class GameUIWidget
    {
        public GameObject JumpButton;
        public GameObject AttackButton;
        public UISprite BlackBG;
        public UILabel ContinueButtonLabel;
        public UILabel ExitButtonLabel;
        public UILabel PopupDescriptionLabel;
        public UILabel PopupButtonLabel;
        public UISprite ComboSprite;
        public UILabel GoalScoreLabel;
    }

    [System.Serializable]
    public class PopUpObject
    {
        public GameObject PopUp;
        public GameObject ContinueButton;
        public GameObject ExitButton;
    }

    // the depth of the play plane (rangers, monsters, ground and items live on z = 5)
    public const float PlayDepth = 5f;

    public GameMaterial Materials;
    public Camera Camera;
    public GameUIWidget UIWidgets;
    public PopUpObject PopUpObjects;
    public MiniGameMain.MiniGameUIWidget MiniGameUIWidgets;
    public MiniGameMain.GachaMachineUIWidget GachaMachineUIWidgets;

    public GameObject LoadingCameara;
    public GameObject LoadingMark;
    public GameObject LoadingMegazord;
    public GameObject LodingBG;
    public GameObject NowLodingLabel;
    public GameObject TooltipBorder;
    public UILabel ToolTipLabel;

    void Start()
    {
        Persistent.Init();
        Init();
        // the pause popup is closed at start
        SetPause(false);

        InitMainCamera();
        CreateAnchor("UIAnchor_HP");
        CreateAnchor("UIAnchor_Center");

        if (Persistent.Static.IsMiniGameStart)
        {
            gameObject.AddComponent<MiniGameMain>().Init(this);
        }
        else
        {
            gameObject.AddComponent<GameMain>().Init(this);
        }
    }

    // This object is the scene's main camera "Main": the controllers use its camera, rigidbody and audio
    // (BaseScene.Init gives it the AudioSource).
    private void InitMainCamera()
    {
        gameObject.name = "Main";
        gameObject.tag = "MainCamera";

        Camera mainCamera = gameObject.GetComponent<Camera>();
        if (mainCamera == null)
        {
            mainCamera = gameObject.AddComponent<Camera>();
        }
        Camera = mainCamera;

        if (gameObject.GetComponent<Rigidbody>() == null)
        {
            Rigidbody cameraBody = gameObject.AddComponent<Rigidbody>();
            cameraBody.useGravity = false;
        }
    }

    // the UI parents that CharacInfo (HP bars) and UILabelPool (floating labels) find by name
    private void CreateAnchor(string anchorName)
    {
        GameObject anchor = new GameObject(anchorName);
        anchor.transform.parent = transform;
    }

    public bool IsPaused
    {
        get { return PopUpObjects.PopUp.activeSelf; }
    }

    // The pause popup over the black background; play stops while it is up.
    public void SetPause(bool isPause)
    {
        PopUpObjects.PopUp.SetActive(isPause);
        UIWidgets.BlackBG.gameObject.SetActive(isPause);
        Time.timeScale = isPause ? 0f : 1f;
    }

    // visible world height at the play plane
    public float GetScreenHeight()
    {
        return Screen.height / GetPixelsPerUnit();
    }

    // world x of the left screen edge at the play plane
    public float GetScreenMinX()
    {
        return Camera.transform.position.x - Screen.width * 0.5f / GetPixelsPerUnit();
    }

    // world x of the right screen edge at the play plane
    public float GetScreenMaxX()
    {
        return Camera.transform.position.x + Screen.width * 0.5f / GetPixelsPerUnit();
    }

    private float GetPixelsPerUnit()
    {
        Vector3 center = Camera.transform.position;
        center.z = PlayDepth;
        return Camera.WorldToScreenPoint(center + Vector3.right).x - Camera.WorldToScreenPoint(center).x;
    }
}
