/*
 * Keeps a quad under the camera's object as a background, drawn with a texture and a blended
 * gradient by a shader loaded from Resources, and sized and placed from the camera's
 * orthographicSize and aspect. Inspector values reach the quad's transform and material only
 * through the property setters. UpdateParameters replays every setter, but only while
 * FlagValidationRequirement is set; OnValidate, OnEnable, CreatedBackground, Reset and a change of
 * camera size or aspect raise that flag. Each Update first makes sure the quad exists, then checks
 * the camera, then moves the quad, and last reapplies the parameters. Scale comes from a
 * proportion factor times a scale-mode factor plus additive deltas, and the alignment setters then
 * re-center the quad inside the view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZALRELIO
{
    /// <summary>
    /// ExecuteAlways runs Update and the other callbacks in the editor too, so the quad is created
    /// and refreshed while editing; RequireComponent provides the Camera that Reset,
    /// CreatedBackground and UpdateCamera fetch.
    /// </summary>
    [ExecuteAlways]
    [RequireComponent(typeof(Camera))]
    public class Background2D : MonoBehaviour
    {
        // Перечисления для свойств
        public enum GradientModeEnum
        {
            /// <summary>
            /// GradientMode sends these values to the shader as integers, so their order is what
            /// _GradientMode receives, with Line as 0.
            /// </summary>
            Line,      // Линия
            Circle,    // Круг
            Cross,     // Крест
            Rectangle, // Прямоугольник
            Rhombus,   // Ромб
        }

        public enum GradientBlendModeEnum
        {
            /// <summary>
            /// Sent to _GradientBlendMode as an integer by GradientBlendMode, Addition as 0.
            /// </summary>
            Addition,       // Сложение
            Multiplication, // Умножение
        }

        public enum ProportionModeEnum
        {
            /// <summary>
            /// These set the X factor in Proportion: OneToOne gives 1, Picture gives texture width
            /// over height, Camera gives the camera aspect; the Y factor is always 1.
            /// </summary>
            OneToOne, // 1:1
            Picture,  // По текстуре
            Camera,   // По камере
        }

        public enum ScaleModeEnum
        {
            /// <summary>
            /// ToSize fits the proportioned quad inside the view and Filling makes it cover the
            /// view; see ScaleMode for the factors.
            /// </summary>
            None,    // Не изменять
            ToSize,  // Вписать
            Filling, // Заполнить
        }

        // Члены локальные для класса
        // Свойства инспектора
        [SerializeField][Range(0, 1f)] private float _depthBackground;                    // Глубина расположения
        /// <summary>
        /// 0 puts the quad's bottom edge on the view's bottom edge, 1 puts its top edge on the
        /// view's top, and 0.5 centers it.
        /// </summary>
        [SerializeField][Range(0, 1f)][Tooltip("Vertical alignment")] private float _verticalAlignment;     // Вертикальное выравнивание
        [SerializeField][Range(0, 1f)][Tooltip("Horizontal alignment")] private float _horizontalAlignment; // Горизонтальное выравнивание

        [SerializeField][Tooltip("Texture shown on the background")] private Texture _picture;            // Текстура
        [SerializeField][Tooltip("Blend color and transparency")] private Color _colorPicture = new Color(1, 1, 1, 1); // Цвет основной текстуры

        [SerializeField] private Gradient _gradientColor = new Gradient(); // Цвета градиента
        [SerializeField][Range(0, 1f)][Tooltip("Gradient transparency")] private float _intensityGradient;           // Прозрачность градиента
        [SerializeField][Tooltip("Reflect a gradient?")] private bool _reflectGradient;                             // Отражения по стороне градиента
        [SerializeField][Tooltip("Gradient shape")] private GradientModeEnum _gradientMode;                         // Форма градиента
        [SerializeField][Tooltip("Gradient blend mode")] private GradientBlendModeEnum _gradientBlendMode;         // Режим смешиваний градиента
        /// <summary>
        /// Stored in degrees; AngleGradient hands the shader radians.
        /// </summary>
        [SerializeField][Tooltip("Gradient rotation angle (Works with line mode)")] private float _angleGradient;                  // Угол поворота градиента (Работает с режимом линии)

        [SerializeField][Tooltip("Picture proportions")] private ProportionModeEnum _proportion; // Пропорция картинки
        [SerializeField][Tooltip("Fill modes")] private ScaleModeEnum _scaleMode;                // Режим заполнения
        /// <summary>
        /// These are added to the scale in UpdateScale, not multiplied: DeltaScale is scaled by the
        /// proportion factor on X and added as it is on Y, while the per-axis deltas are added as
        /// they are.
        /// </summary>
        [SerializeField][Tooltip("The zoom ratio of the image along the axes OX and OY")] private float _deltaScale;  // Коэф. умножения картинки вдоль осей OX и OY
        [SerializeField][Tooltip("The zoom ratio of the image on the axis OX")] private float _deltaScaleX; // Коэф. умножения картинки вдоль оси OX
        [SerializeField][Tooltip("The zoom ratio of the image on the axis OY")] private float _deltaScaleY; // Коэф. умножения картинки вдоль оси OY

        [SerializeField][Tooltip("Move in a circle?")] public bool CircleMove;                                         // Анимация движения по кругу?
        [SerializeField][Tooltip("Movement speed")] public float SpeedCircleMove;                                       // Скорость движения
        /// <summary>
        /// When set, UpdateDynamicPicture overwrites RadiusX and RadiusY on every frame with half
        /// the quad's size minus half the view's size on that axis, e.g. a quad 20 wide with a view
        /// half-width of 8.89 gives RadiusX 1.11.
        /// </summary>
        [SerializeField][Tooltip("Use automatic calculation of the radius of motion? (along the perimeter of the picture)")] public bool AutoRadius; // Использовать автоматический расчет радиуса движения? (по периметру картинки)
        [SerializeField][Tooltip("OX radius")] public float RadiusX;                                  // Радиус по OX
        [SerializeField][Tooltip("OY radius")] public float RadiusY;                                  // Радиус по OY
        [SerializeField] public GameObject BackgroundObject;                                     // Объект заднего фона
        /// <summary>
        /// Dirty flag: while true, the next Update pushes every stored value through its setter in
        /// UpdateParameters, which then clears it.
        /// </summary>
        [SerializeField] public bool FlagValidationRequirement;                                  // Флаг обостренной проверки
        [SerializeField] private Camera _camera;                                                   // Камера
        [SerializeField] private MeshRenderer _meshRenderer;                                       // Меш
        [SerializeField] private Material _material;                                               // Материал
        /// <summary>
        /// Holds the first free "Background_N" name; Update renames the quad back to it if it
        /// differs.
        /// </summary>
        [SerializeField] private string _name;                                                      // Имя объекта заднего фона

        /// <summary>
        /// Maps 0..1 onto the camera's clip range and moves the quad to that local Z; the small
        /// offset keeps 0 just past the near plane. Without a camera or quad the value is dropped,
        /// not stored. Example: near 0.3, far 1000, value 0.5 gives Z about 500.15.
        /// </summary>
        public float DepthBackground
        {
            set
            {
                if (_camera == null)
                    return;

                if (BackgroundObject == null)
                    return;

                _depthBackground = value;

                var depth = Mathf.Lerp(
                    _camera.nearClipPlane + 0.0001f, _camera.farClipPlane, _depthBackground);
                var position = BackgroundObject.transform.localPosition;
                BackgroundObject.transform.localPosition = new Vector3(
                    position.x, position.y, depth);
            }
            get => _depthBackground;
        }

        /// <summary>
        /// Lerps between the lowest and highest centers that keep the quad's edges on the view's
        /// edges. Example: orthographicSize 5 and quad height 4 give the range -3..3, so 0.5 gives
        /// 0 and 1 gives 3. Nothing is stored without a camera and quad.
        /// </summary>
        public float VerticalAlignment
        {
            set
            {
                if (_camera == null)
                    return;

                if (BackgroundObject == null)
                    return;

                _verticalAlignment = value;

                var kY = Mathf.Lerp(
                    (-_camera.orthographicSize + BackgroundObject.transform.localScale.y / 2f),
                    (_camera.orthographicSize - BackgroundObject.transform.localScale.y / 2f),
                    _verticalAlignment);

                var position = BackgroundObject.transform.localPosition;
                BackgroundObject.transform.localPosition = new Vector3(position.x, kY, position.z);

                // _positionY is the rest point that the circle animation orbits and the easing in
                // UpdateDynamicPicture returns to.
                _positionY = kY;
            }
            get => _verticalAlignment;
        }

        /// <summary>
        /// Same as VerticalAlignment but uses the view's half-width, orthographicSize times aspect.
        /// Example: size 5, aspect 2 and quad width 4 give the range -8..8, so 0.25 gives -4.
        /// </summary>
        public float HorizontalAlignment
        {
            set
            {
                if (_camera == null)
                    return;

                if (BackgroundObject == null)
                    return;

                _horizontalAlignment = value;

                var kX = Mathf.Lerp(
                    (-_camera.orthographicSize * _camera.aspect + BackgroundObject.transform.localScale.x / 2f),
                    (_camera.orthographicSize * _camera.aspect - BackgroundObject.transform.localScale.x / 2f),
                    _horizontalAlignment);

                var position = BackgroundObject.transform.localPosition;
                BackgroundObject.transform.localPosition = new Vector3(kX, position.y, position.z);

                _positionX = kX;
            }
            get => _horizontalAlignment;
        }

        /// <summary>
        /// Proportion in Picture mode reads mainTexture, which is why UpdateParameters sets Picture
        /// before Proportion.
        /// </summary>
        public Texture Picture
        {
            set
            {
                if (_material == null)
                    return;

                _picture = value;

                _material.mainTexture = _picture;
            }
            get => _picture;
        }

        public Color ColorPicture
        {
            set
            {
                if (_material == null)
                    return;

                _colorPicture = value;
                _material.SetColor("_Color", _colorPicture);
            }
            get => _colorPicture;
        }

        /// <summary>
        /// A null gradient is ignored. Each color key i goes to _GradientColor{i} and
        /// _GradientColorTime{i}, and each alpha key to _GradientAlpha{i} and
        /// _GradientAlphaTime{i}, with the counts in _CountColors and _CountAlpha.
        /// </summary>
        public Gradient GradientColor
        {
            set
            {
                if (_material == null)
                    return;
                if (value == null)
                    return;

                _gradientColor = value;

                var countColorKeys = _gradientColor.colorKeys.Length;
                var countAlphaKeys = _gradientColor.alphaKeys.Length;
                // Sets _flagUpdateGradient to 1 whenever the material reads it as 0.
                while (_material.GetInt("_flagUpdateGradient") == 0)
                {
                    _material.SetInt("_flagUpdateGradient", 1);
                }

                // Example: the two-key default from Reset writes _GradientColor0, _GradientColor1,
                // their times 0 and 1, and _CountColors 2.
                for (var i = 0; i < countColorKeys; i++)
                {
                    _material.SetColor("_GradientColor" + i, _gradientColor.colorKeys[i].color);
                    _material.SetFloat("_GradientColorTime" + i, _gradientColor.colorKeys[i].time);
                }
                _material.SetFloat("_CountColors", countColorKeys);

                for (var i = 0; i < countAlphaKeys; i++)
                {
                    _material.SetFloat("_GradientAlpha" + i, _gradientColor.alphaKeys[i].alpha);
                    _material.SetFloat("_GradientAlphaTime" + i, _gradientColor.alphaKeys[i].time);
                }
                _material.SetFloat("_CountAlpha", countAlphaKeys);
            }
            get => _gradientColor;
        }

        public float IntensityGradient
        {
            set
            {
                if (_material == null)
                    return;

                _intensityGradient = value;
                _material.SetFloat("_IntensityGradient", _intensityGradient);
            }
            get => _intensityGradient;
        }

        public bool ReflectGradient
        {
            set
            {
                if (_material == null)
                    return;

                _reflectGradient = value;
                // The shader gets the bool as an integer, 1 or 0.
                _material.SetInt("_ReflectGradient", _reflectGradient ? 1 : 0);
            }
            get => _reflectGradient;
        }

        public GradientModeEnum GradientMode
        {
            set
            {
                if (_material == null)
                    return;

                _gradientMode = value;
                _material.SetInt("_GradientMode", (int) _gradientMode);
            }
            get => _gradientMode;
        }

        public GradientBlendModeEnum GradientBlendMode
        {
            set
            {
                if (_material == null)
                    return;

                _gradientBlendMode = value;
                _material.SetInt("_GradientBlendMode", (int) _gradientBlendMode);
            }
            get => _gradientBlendMode;
        }

        public float AngleGradient
        {
            set
            {
                if (_material == null)
                    return;

                _angleGradient = value;
                // Converts degrees to radians, e.g. 90 becomes about 1.5708.
                _material.SetFloat("_AngleGradient", _angleGradient * Mathf.PI / 180.0f);
            }
            get => _angleGradient;
        }

        /// <summary>
        /// Sets the base width factor of the quad, then rescales. Example: a 1920x1080 texture in
        /// Picture mode gives _kProportionX 1.778. ScaleMode reads this factor, so Proportion must
        /// be applied before ScaleMode, as UpdateParameters does.
        /// </summary>
        public ProportionModeEnum Proportion
        {
            set
            {
                if (_material == null)
                    return;
                if (_camera == null)
                    return;

                // Picture mode needs the texture's width and height, so with no texture the mode
                // is replaced by OneToOne and stored that way.
                if (_material.mainTexture == null && value == ProportionModeEnum.Picture)
                    value = ProportionModeEnum.OneToOne;

                _proportion = value;
                switch (_proportion)
                {
                    case ProportionModeEnum.OneToOne:
                        _kProportionX = 1;
                        _kProportionY = 1;
                        break;
                    case ProportionModeEnum.Camera:
                        _kProportionX = _camera.aspect;
                        _kProportionY = 1;
                        break;
                    case ProportionModeEnum.Picture:
                        _kProportionX = (float) _material.mainTexture.width / _material.mainTexture.height;
                        _kProportionY = 1;
                        break;
                    default:
                        _kProportionX = 1;
                        _kProportionY = 1;
                        break;
                }
                UpdateScale();
            }
            get => _proportion;
        }

        /// <summary>
        /// The comparison reduces to _kProportionX &gt; aspect, which asks whether the proportioned
        /// quad is wider than the view.
        /// </summary>
        public ScaleModeEnum ScaleMode
        {
            set
            {
                if (_camera == null)
                    return;

                _scaleMode = value;
                switch (_scaleMode)
                {
                    case ScaleModeEnum.None:
                        _kScaleX = 1;
                        _kScaleY = 1;
                        break;
                    case ScaleModeEnum.ToSize:
                        // Fit: a wider quad is matched to the view's width, otherwise to its
                        // height. Example: size 5, aspect 1.778, OneToOne: 1 is not greater than
                        // 1.778, so the factors are 10 and the quad is 10x10 in a 17.78x10 view.
                        if (_kProportionX * _camera.orthographicSize > _camera.orthographicSize * _camera.aspect)
                        {
                            _kScaleX = _camera.orthographicSize * _camera.aspect * 2f / _kProportionX;
                            _kScaleY = _camera.orthographicSize * _camera.aspect * 2f / _kProportionX;
                        }
                        else
                        {
                            _kScaleX = _camera.orthographicSize * 2;
                            _kScaleY = _camera.orthographicSize * 2;
                        }
                        break;
                    case ScaleModeEnum.Filling:
                        // Cover: the opposite choice, so the quad overflows one axis. Example:
                        // size 5, aspect 1.778, OneToOne gives factors 17.78 and a 17.78x17.78
                        // quad.
                        if (_kProportionX * _camera.orthographicSize > _camera.orthographicSize * _camera.aspect)
                        {
                            _kScaleX = _camera.orthographicSize * 2;
                            _kScaleY = _camera.orthographicSize * 2;
                        }
                        else
                        {
                            _kScaleX = _camera.orthographicSize * _camera.aspect * 2 / _kProportionX;
                            _kScaleY = _camera.orthographicSize * _camera.aspect * 2 / _kProportionX;
                        }
                        break;
                    default:
                        _kScaleX = 1;
                        _kScaleY = 1;
                        break;
                }

                UpdateScale();
            }
            get => _scaleMode;
        }

        /// <summary>
        /// The delta setters have no guards; UpdateScale returns when there is no quad.
        /// </summary>
        public float DeltaScale
        {
            set
            {
                _deltaScale = value;
                UpdateScale();
            }
            get => _deltaScale;
        }

        public float DeltaScaleX
        {
            set
            {
                _deltaScaleX = value;
                UpdateScale();
            }
            get => _deltaScaleX;
        }

        public float DeltaScaleY
        {
            set
            {
                _deltaScaleY = value;
                UpdateScale();
            }
            get => _deltaScaleY;
        }

        /// <summary>
        /// Width is proportion times scale factor plus the deltas, height likewise with a Y
        /// proportion of 1; Z scale is kept. Example: Picture 16:9 at aspect 1.778 with ToSize
        /// gives 17.78x10, and DeltaScale 1 makes it 19.56x11, which keeps the ratio.
        /// </summary>
        private void UpdateScale()
        {
            if (BackgroundObject == null)
                return;

            BackgroundObject.transform.localScale = new Vector3(
                _kProportionX * _kScaleX + DeltaScale * _kProportionX + DeltaScaleX,
                _kProportionY * _kScaleY + DeltaScale + DeltaScaleY,
                BackgroundObject.transform.localScale.z);

            // The alignment ranges depend on the quad's size, so they are recomputed after each
            // scale change, which also refreshes _positionX and _positionY.
            VerticalAlignment = _verticalAlignment;
            HorizontalAlignment = _horizontalAlignment;
        }

        /// <summary>
        /// Runs only in play mode. With CircleMove the quad orbits its aligned rest point on an
        /// ellipse; without it the quad eases back to that point.
        /// </summary>
        private void UpdateDynamicPicture()
        {
            if (!Application.IsPlaying(BackgroundObject))
                return;

            if (BackgroundObject == null)
                return;

            if (_camera == null)
                return;

            if (CircleMove)
            {
                if (AutoRadius)
                {
                    var cameraHeight = _camera.orthographicSize;
                    var cameraWidth = _camera.orthographicSize * _camera.aspect;

                    RadiusX = BackgroundObject.transform.localScale.x / 2f - cameraWidth;
                    RadiusY = BackgroundObject.transform.localScale.y / 2f - cameraHeight;
                }

                // The angle only ever grows here and is never reset, so switching CircleMove off
                // and on carries on from the same phase.
                _angleCircleMove += Time.deltaTime;

                // Negating the speed turns the orbit clockwise for a positive SpeedCircleMove, in
                // radians per second, starting at (RadiusX, 0).
                var x = Mathf.Cos(_angleCircleMove * -SpeedCircleMove) * RadiusX;
                var y = Mathf.Sin(_angleCircleMove * -SpeedCircleMove) * RadiusY;

                var position = BackgroundObject.transform.localPosition;
                BackgroundObject.transform.localPosition = new Vector3(_positionX + x, _positionY + y, position.z);
            }
            else
            {
                // Stops easing once the quad is within 0.0001 of the rest point on both axes.
                if (Mathf.Abs(BackgroundObject.transform.localPosition.x - _positionX) < 0.0001f &&
                    Mathf.Abs(BackgroundObject.transform.localPosition.y - _positionY) < 0.0001f
                )
                    return;

                var position = BackgroundObject.transform.localPosition;
                // Covers 10% of the remaining gap on each call, e.g. an offset of 1 becomes 0.9,
                // then 0.81.
                BackgroundObject.transform.localPosition = Vector3.Lerp(
                    BackgroundObject.transform.localPosition,
                    new Vector3(
                        _positionX,
                        _positionY,
                        position.z),
                    0.1f);
            }
        }

        public string Name => _name;

        // Дополнительные поля
        private float _oldAspect;
        private float _oldSize;

        /// <summary>
        /// Proportion sets these two, ScaleMode sets the _kScale pair, and UpdateScale multiplies
        /// them.
        /// </summary>
        private float _kProportionX;
        private float _kProportionY;
        private float _kScaleX;
        private float _kScaleY;

        private float _angleCircleMove;
        /// <summary>
        /// Rest center written by the alignment setters.
        /// </summary>
        private float _positionX;
        private float _positionY;

        // Методы
        // Методы Unity
        public void Awake()
        {
            CreatedBackground();
        }

        public void OnEnable()
        {
            // Shows the quad again and forces a full reapply, since the camera may have changed
            // while the component was disabled.
            if (BackgroundObject != null)
                BackgroundObject.SetActive(true);
            FlagValidationRequirement = true;
        }

        public void Update()
        {
            // Puts the name back if something renamed the quad, e.g. to "Check" during Reset.
            if (BackgroundObject != null)
                if (BackgroundObject.name != Name)
                    BackgroundObject.name = Name;

            // Recreates the quad if it was deleted, which also raises the dirty flag; parameters
            // are applied last so they see the current camera values.
            CreatedBackground();
            UpdateCamera();
            UpdateDynamicPicture();
            UpdateParameters();
        }

        public void OnDisable()
        {
            // Hides the quad instead of destroying it; OnEnable raises the flag again.
            if (BackgroundObject != null)
                BackgroundObject.SetActive(false);
            FlagValidationRequirement = false;
        }

        public void OnDestroy()
        {
            // DestroyImmediate is needed because this also runs in the editor, where Destroy is
            // not allowed.
            DestroyBackground();
        }

        public void OnValidate()
        {
            // Inspector edits only mark the component dirty; the next Update applies them.
            FlagValidationRequirement = true;
        }

        /// <summary>
        /// With no quad, this first tries to adopt an existing "Background_N" object, then creates
        /// one if none is found, and resets every setting to its default.
        /// </summary>
        public void Reset()
        {
            if (BackgroundObject == null)
            {
                var backgrounds = new List<Background2D>();
                gameObject.GetComponents(backgrounds);

                foreach (var background in backgrounds)
                {
                    // Other Background2D components on this object rename their quads to "Check",
                    // so the search below cannot adopt a quad that one of them owns.
                    background.CheckObject(true);
                }
                
                // The search stops after as many names as the scene has objects.
                var count = FindObjectsOfType<Transform>().Length;
                for (var i = 0; i < count; i++)
                {
                    _name = "Background_" + i;
                    
                    if (GameObject.Find(Name) != null)
                    {
                        BackgroundObject = GameObject.Find(Name);
                        break;
                    }
                }
                
                foreach (var background in backgrounds)
                {
                    background.CheckObject(false);
                }

                // With no leftover quad, a new one is made.
                CreatedBackground();
            }

            // These are fetched again because an adopted quad skipped the setup in
            // CreatedBackground.
            _camera = gameObject.GetComponent<Camera>();
            _meshRenderer = BackgroundObject.GetComponent<MeshRenderer>();

            // A material already assigned is reused; otherwise one is built from the
            // GradientShader in Resources and kept as the shared material.
            if (_material == null)
            {
                _meshRenderer.material = new Material(
                    Resources.Load("Shaders/GradientShader") as Shader
                );
                _material = _meshRenderer.sharedMaterial;
            }
            else
            {
                _meshRenderer.material = _material;
            }

            // Defaults: quad at the far clip plane, centered, white tint, and a white gradient at
            // intensity 0.5.
            _depthBackground = 1;

            _horizontalAlignment = 0.5f;
            _verticalAlignment = 0.5f;

            _picture = null;
            _colorPicture = Color.white;

            var colorKeys = new GradientColorKey[2];
            colorKeys[0].color = Color.white;
            colorKeys[0].time = 0;
            colorKeys[1].color = Color.white;
            colorKeys[1].time = 1;

            // Opaque at the start, transparent at the end.
            var alphaKeys = new GradientAlphaKey[2];
            alphaKeys[0].alpha = 1;
            alphaKeys[0].time = 0;
            alphaKeys[1].alpha = 0;
            alphaKeys[1].time = 1;

            _gradientColor.SetKeys(colorKeys, alphaKeys);
            _intensityGradient = 0.5f;
            _reflectGradient = false;
            _gradientMode = GradientModeEnum.Line;
            _angleGradient = 0;

            _proportion = ProportionModeEnum.OneToOne;
            _scaleMode = ScaleModeEnum.None;
            _deltaScale = 0;
            _deltaScaleX = 0;
            _deltaScaleY = 0;

            FlagValidationRequirement = true;
        }

        // Методы расширения
        private void UpdateParameters()
        {
            // Pushes every stored value through its setter so the transform and material match the
            // serialized fields. Order matters: Picture comes before Proportion, which reads
            // mainTexture, and Proportion before ScaleMode, which reads _kProportionX.
            if (!FlagValidationRequirement)
                return;

            DepthBackground = _depthBackground;
            VerticalAlignment = _verticalAlignment;
            HorizontalAlignment = _horizontalAlignment;

            Picture = _picture;
            ColorPicture = _colorPicture;

            GradientColor = _gradientColor;
            IntensityGradient = _intensityGradient;
            ReflectGradient = _reflectGradient;
            GradientMode = _gradientMode;
            GradientBlendMode = _gradientBlendMode;
            AngleGradient = _angleGradient;

            Proportion = _proportion;
            ScaleMode = _scaleMode;
            DeltaScale = _deltaScale;
            DeltaScaleX = _deltaScaleX;
            DeltaScaleY = _deltaScaleY;

            // The setters never raise the flag, so clearing it here holds until the next change.
            FlagValidationRequirement = false;
        }

        /// <summary>
        /// Does nothing while a quad exists. Otherwise picks the first unused name, e.g.
        /// Background_2 when Background_0 and Background_1 exist, and makes a quad child of the
        /// camera's object, so its position and scale are in camera space.
        /// </summary>
        public void CreatedBackground()
        {
            if (BackgroundObject != null)
                return;

            for (var i = 0;; i++)
            {
                _name = "Background_" + i;
                    
                if (GameObject.Find(Name) == null)
                    break;
            }
            
            BackgroundObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
            BackgroundObject.name = Name;
            BackgroundObject.transform.SetParent(gameObject.transform);
            
            _camera = gameObject.GetComponent<Camera>();
            _meshRenderer = BackgroundObject.GetComponent<MeshRenderer>();

            if (_material == null)
            {
                _meshRenderer.material = new Material(
                    Resources.Load("Shaders/GradientShader") as Shader
                );
                _material = _meshRenderer.sharedMaterial;
            }
            else
            {
                _meshRenderer.material = _material;
            }

            // A new quad has default transform and material values, so everything must be
            // reapplied.
            FlagValidationRequirement = true;
        }

        private void DestroyBackground()
        {
            if (BackgroundObject == null)
                return;

            FlagValidationRequirement = false;
            DestroyImmediate(BackgroundObject);
        }

        private void CheckObject(bool on)
        {
            if (BackgroundObject == null)
                return;
            
            // "Check" hides the quad from the name search in Reset; false restores the name.
            BackgroundObject.name = on ? "Check" : Name;
        }

        /// <summary>
        /// Fetches the camera lazily, then raises the dirty flag only when aspect or
        /// orthographicSize moved by more than 0.0001, e.g. a window resize that takes aspect from
        /// 1.778 to 1.6, so scale and alignment are recomputed.
        /// </summary>
        private void UpdateCamera()
        {
            if (_camera == null)
                _camera = gameObject.GetComponent<Camera>();

            if (_camera == null)
                return;

            if (Mathf.Abs(_camera.aspect - _oldAspect) <= 0.0001f &&
                Mathf.Abs(_camera.orthographicSize - _oldSize) <= 0.0001f
            )
                return;

            _oldAspect = _camera.aspect;
            _oldSize = _camera.orthographicSize;
            FlagValidationRequirement = true;
        }
    }
}
