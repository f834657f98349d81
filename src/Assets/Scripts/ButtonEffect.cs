using UnityEngine;
 /**
 * Efecto de animación de botones
 */
public class ButtonEffect : MonoBehaviour {
    /// <summary>
    ///  Activar Animacion de Escala de inicio del boton
    /// </summary>
    private bool _ActivarScaleInicio;
    /// <summary>
    ///  Activar Animacion de Escala de fin del boton
    /// </summary>
    private bool _ActivarScaleFin;
    /// <summary>
    /// Duración máxima de animación de inicio
    /// </summary>
    private float _MaxTimerAnim;
    /// <summary>
    /// Duración máxima de animación de fin
    /// </summary>
    private float _MaxTimerAnimEnd;
    /// <summary>
    /// Timer para animacion de entrada
    /// </summary>
    private float _TimerAnim;
    /// <summary>
    /// Timer para animacion de salida
    /// </summary>
    private float _TimerAnimEnd;
    /// <summary>
    /// Escala original del boton
    /// </summary>
    private Vector3 _ScalaOriginal;
    /// <summary>
    /// Curva de animacion de escala de inicio
    /// </summary>
    [SerializeField]
    private AnimationCurve ACInicio;
    /// <summary>
    /// Curva de animacion de escala de fin
    /// </summary>
    [SerializeField]
    private AnimationCurve ACFin;
    /// <summary>
    /// Objeto del que el botón toma una posición fija
    /// </summary>
    [SerializeField]
    private GameObject _pos;
    [SerializeField]
	private bool _EscalarX;
    // Escalar en el eje Y
    [SerializeField]	
	private bool _EscalarY;
    [SerializeField]
    /// <summary>
    /// Flare
    ///Si al boton se le aplica un flare
    /// </summary>
    private bool _conFlare;
    [SerializeField]
    /// <summary>
    /// Curva de animación de flare
    /// </summary>
    private AnimationCurve ACLens;
    /// <summary>
    /// Intensidad y posicion de flare
    /// </summary>
    [SerializeField]
    private LensFlare _flare;
    /// <summary>
    ///  Activar efecto de cambio de color
    /// </summary>
    [SerializeField]
    private bool _ActivarEfectoColor;
    /// <summary>
    /// Color de Botón en el efecto de Gris
    /// </summary>
    [SerializeField]
    private Color _Cambio_Color;
    private SpriteRenderer _Sprite;
    private Color _OrigColor;
    private bool _yaEscalo;

    


	// Use this for initialization
	void Start () {
        //Properties
        _ScalaOriginal = this.transform.localScale;
        // The length is the time of the curve's last key; with an empty curve it stays 0 and the
        // animation ends on its first frame.
        if (ACInicio.length > 0)
        {
            Keyframe FK = ACInicio[ACInicio.length-1];
            _MaxTimerAnim = FK.time;
        }
        if (ACFin.length > 0)
        {
            Keyframe FK = ACFin[ACFin.length - 1];
            _MaxTimerAnimEnd = FK.time;
        }
        // _flare must be assigned when _conFlare is set; it starts dark and lights only through
        // ACLens.
        setFlareValues();
        // Ends holding the last SpriteRenderer returned, so only that one is tinted by the grey
        // effect.
        foreach (SpriteRenderer sprite_ in this.gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            _Sprite = sprite_;
            _OrigColor = _Sprite.color;
        }
        
	}
	
	// Update is called once per frame
	void Update () {
        if (_pos != null)
            ConPosicionFija();
        if (_ActivarScaleInicio)
        {
            AnimarInicio();            
        }
        // The end animation waits while the start one runs, because both advance the same
        // _TimerAnim.
        if (_ActivarScaleFin && !_ActivarScaleInicio)
        {
            AnimarFin();            
        }
        if (_ActivarEfectoColor)
            EfectoGris();
	}


    /// <summary>
    /// Establece una posicion fija del boton
    /// </summary>
    private void ConPosicionFija()
    {
        this.transform.position = _pos.transform.position;
    }
    /// <summary>
    /// Inicio de Animacion de boton
    /// </summary>
    private void AnimarInicio()
    {
        // Dividing by timeScale turns scaled delta back into real time, so slowing the game does
        // not slow the button; e.g. a 0.02 s frame at timeScale 0.5 gives deltaTime 0.01 and adds
        // 0.02.
        _TimerAnim += Time.deltaTime / Time.timeScale;
        if (_TimerAnim <= _MaxTimerAnim)
        {
            Vector3 SV3 = _ScalaOriginal;
            // With neither axis flag set the original scale is kept; a single-axis scale also
            // scales z.
            if (_EscalarX && _EscalarY)
            {
                SV3 = _ScalaOriginal * ACInicio.Evaluate(_TimerAnim);
            }
            else if (_EscalarX)
            {
                SV3 = _ScalaOriginal * ACInicio.Evaluate(_TimerAnim);
                SV3 = new Vector3(SV3.x, _ScalaOriginal.y, SV3.z);
            }
            else if (_EscalarY)
            {
                SV3 = _ScalaOriginal * ACInicio.Evaluate(_TimerAnim);
                SV3 = new Vector3(_ScalaOriginal.x, SV3.y, SV3.z);
            }
            this.transform.localScale = SV3;
            if (_conFlare)
                _flare.brightness = ACLens.Evaluate(_TimerAnim);
        }
        else
        {
            // The timer is reset here so the next start, or the end animation that shares it,
            // begins at 0.
            _ActivarScaleInicio = false;
            _TimerAnim = 0;                   
        }
    }
    /// <summary>
    /// Fin de Animacion de boton
    /// </summary>
    private void AnimarFin()
    {
        _TimerAnim += Time.deltaTime / Time.timeScale;
        if (_TimerAnim <= _MaxTimerAnimEnd)
        {

            Vector3 SV3 = _ScalaOriginal;
            if (_EscalarX && _EscalarY)
            {
                SV3 = _ScalaOriginal * ACFin.Evaluate(_TimerAnim);
            }
            else if (_EscalarX)
            {
                SV3 = _ScalaOriginal * ACFin.Evaluate(_TimerAnim);
                SV3 = new Vector3(SV3.x, _ScalaOriginal.y, SV3.z);
            }
            else if (_EscalarY)
            {
                SV3 = _ScalaOriginal * ACFin.Evaluate(_TimerAnim);
                SV3 = new Vector3(_ScalaOriginal.x, SV3.y, SV3.z);
            }
            this.transform.localScale = SV3;
            if (_conFlare)
                _flare.brightness = ACLens.Evaluate(_TimerAnim);
        }
        else
        {
            _ActivarScaleFin = false;
            _TimerAnim = 0;
            // Unlike the start animation, the end snaps back to the original scale instead of
            // keeping the last curve value.
            this.transform.localScale = _ScalaOriginal;
        }
        
    }
    /// <summary>
    /// Cambio de color del spriterenderer mientras el usuario presiona el botón
    /// </summary>
    private void EfectoGris()
    {
        //Detectar si se toco el boton
        foreach (Touch touch in Input.touches)
        {
            Vector3 pos = Vector3.zero;
            pos.x = touch.position.x;
            pos.y = touch.position.y;
            // Began and Moved both re-run the hit test, so sliding a finger off the button
            // restores its colour.
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
            {
                OnPointerDown(pos);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                _Sprite.color = _OrigColor;
            }
        }
    }
    private void OnPointerDown(Vector3 position)
    {        
        foreach (Camera camera in Camera.allCameras)
        {
            // Only the camera with this exact name is used, and the ray reaches 10 units.
            if (camera.name == "GUI Camera")
            {
                Ray ray_= camera.ScreenPointToRay(position);
                RaycastHit hit_;
                hit_ = new RaycastHit();
                Physics.Raycast(ray_, out hit_, 10);
                GameObject _Obj = null;
                if (hit_.transform != null)
                {
                    _Obj = hit_.transform.gameObject;
                    // The match is by name, so another object with the same name also tints this
                    // button.
                    if (_Obj.name == this.gameObject.name)
                    {
                        _Sprite.color = _Cambio_Color;
                    }
                    else
                    {
                        _Sprite.color = _OrigColor;
                    }
                } 
                else
                {
                    _Sprite.color = _OrigColor;
                }
            }
        }
    }
    private void setFlareValues()
    {
        if (_conFlare)
            _flare.brightness = 0;
    }
     /// <summary>
    /// Se activa cuando se va hacer animacion de escalar un objeto
    /// </summary>
    public float setAnimacionBoton(bool val)
    {
        _ActivarScaleInicio = val;        
        // Returns the scaled-time span that passes while the animation plays in real time; e.g. a
        // 0.5 s curve at timeScale 2 returns 1.0.
        return _MaxTimerAnim * Time.timeScale;
    }
    /// <summary>
    /// Se activa cuando se desescala el objeto invocando AnimarFin()
    /// </summary>
    public float setAnimacionBotonEnd(bool val)
    {
        _ActivarScaleFin = val;
        return _MaxTimerAnimEnd * Time.timeScale;
    }
}
