/*
 * Renders a camera at a fraction of screen size: the camera draws into a RenderTexture sized by
 * the scale, and a child camera that renders no layers copies that texture to the screen with a
 * command buffer. Awake creates the child camera and then the first texture; Setup(float) rebuilds
 * texture and command buffer for a new scale, Update rebuilds them when the screen size changes,
 * and OnDestroy releases the texture.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class RenderTargetScaler : MonoBehaviour
{
    [SerializeField]
    private float _scale = 1.0f;
    //是否横屏
    public bool isHoz = true;
    private Camera _camera;
    private Camera _backBufferCamera;
    private RenderTexture _frameBuffer;
    private CommandBuffer _commandBuffer;

    /// <summary>
    /// 原始分辨率宽高
    /// </summary>
    private int widthOrigin;
    private int heightOrigin;

    void Awake()
    {
        Initialize();
        Setup();
    }

    void OnDestroy()
    {
        if (_frameBuffer != null)
        {
            _frameBuffer.Release();
            Destroy(_frameBuffer);
        }
    }

    private void Initialize()
    {
        _camera = GetComponent<Camera>();

        GameObject go = new GameObject("Back Buffer Camera");
        _backBufferCamera = go.AddComponent<Camera>();
        // With an empty culling mask and a depth-only clear, this camera draws nothing itself and
        // only runs the blit.
        _backBufferCamera.cullingMask = 0;
        _backBufferCamera.transform.parent = transform;
        _backBufferCamera.clearFlags = CameraClearFlags.Depth;
        _backBufferCamera.useOcclusionCulling = false;
        _backBufferCamera.allowHDR = false;
        _backBufferCamera.allowMSAA = false;
        _backBufferCamera.allowDynamicResolution = false;
    }

    public void Setup(float mScale)
    {
        _scale = mScale;
        Setup();
    }

    private void Setup()
    {
        // The previous texture is released and destroyed first, so each call leaves one texture
        // alive.
        if (_frameBuffer != null)
        {
            _frameBuffer.Release();
            Destroy(_frameBuffer);
            _frameBuffer = null;
        }

        // Sizes truncate, e.g. a 1920x1080 screen at 0.5 gives 960x540, and a width of 1081 gives
        // 540.
        int width = (int)(Screen.width * _scale);
        int height = (int)(Screen.height * _scale);

        widthOrigin = Screen.width;
        heightOrigin = Screen.height;

        // e.g. a 1080x1920 screen at scale 1 gets a 1920x1080 texture; the stored origin size
        // stays unswapped, so Update compares against the real screen.
        if (isHoz && height > width)//如果是横屏且高 大于宽 则值颠倒过来
        {
            int temp = width;
            width = height;
            height = temp;
        }

        _frameBuffer = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
        _frameBuffer.useMipMap = false;
        _frameBuffer.filterMode = FilterMode.Bilinear;
        _frameBuffer.Create();

        _camera.targetTexture = _frameBuffer;

        if (_commandBuffer != null)
        {
            // Removing the old buffer keeps one blit per frame.
            _backBufferCamera.RemoveCommandBuffer(CameraEvent.BeforeImageEffects, _commandBuffer);
            _commandBuffer = null;
        }
        _commandBuffer = new CommandBuffer();
        _commandBuffer.name = "Blit to back buffer";
        _commandBuffer.Blit(_frameBuffer, BuiltinRenderTextureType.CameraTarget);
        _backBufferCamera.AddCommandBuffer(CameraEvent.BeforeImageEffects, _commandBuffer);
    }

    private void Update()
    {
        //检测分辨率是否改动 改动则重新设置
        if (widthOrigin != 0 && heightOrigin != 0)
        {
            // The texture size is fixed when created, so a resolution or orientation change needs
            // a rebuild.
            if (widthOrigin != Screen.width || heightOrigin != Screen.height)
            {
                Setup();
            }
        }
    }
}
