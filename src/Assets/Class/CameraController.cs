/*
 * Positions and orients the scene camera behind the player's vehicle each frame, using the preset
 * in Camaras chosen by the index saved in Configuration. Start reads that index and half of the
 * Game object's AnchoRoad. setPlayerCar must supply the followed transform before Update first
 * runs, because Update reads it every frame. Normally Update applies the preset's height, tilt and
 * distance, with X either fixed or easing toward the car, plus a roll from the car's sideways
 * speed. While setCameraInCollision(true) is in effect, it glides toward a point above and behind
 * the car instead.
 */
using System;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    ////////////////////////////////////////////////////////////
    //////////////////////////	CONSTS
    ////////////////////////////////////////////////////////////
    private const float cColisiontime = 0.1f;

    ////////////////////////////////////////////////////////////
	//////////////////////////	PUBLIC PARAMETERS
	////////////////////////////////////////////////////////////

    public Camara[] Camaras;

    ////////////////////////////////////////////////////////////
    //////////////////////////	PRIVATE PARAMETERS
    ////////////////////////////////////////////////////////////
	[SerializeField]
    private float _tiempoLerp;
	[SerializeField]
    private float _InclinacionCamara;

    private Transform _playerCar;
    private PictureController _pic;
    private float _collisionTime;
    private float _coeficienteCollision;

    private float _posX;

    private eCamara _camaraActual;
    private bool _cameraInNitro;
    private bool _cameraInCollision;

    void Start()
    {
        _cameraInNitro = false;
        _cameraInCollision = false;
        _camaraActual = Configuration.Instance.getCamara();

        // This is the fixed X for presets whose PlayerPos is false, and it requires an object
        // named "Game" with a Game component when Start runs.
        _posX = GameObject.Find("Game").GetComponent<Game>().AnchoRoad * 0.5f;

        // Camaras is indexed by the eCamara value, so it needs one entry for every value below
        // MaxCamaras.
        transform.rotation = Quaternion.Euler(Camaras[(int)_camaraActual].Inclinacion, 0, 0);

        _collisionTime = 0;
    }

    void Update()
    {
        if(!_cameraInCollision)
        {
            // The rotation is reset to the preset tilt before Rotate adds the roll below, so roll
            // never builds up across frames.
            transform.rotation = Quaternion.Euler(Camaras[(int)_camaraActual].Inclinacion, 0, 0);

            float zCamara = _playerCar.position.z - Camaras[(int)_camaraActual].DesplazamientoZ;

            Vector3 vDest;
            Vector3 vRotation;

            if(!Camaras[(int)_camaraActual].PlayerPos)
            {
                vDest = new Vector3(_posX, Camaras[(int)_camaraActual].Altura, zCamara);
                vRotation = new Vector3(0, 0, 0);  
            }
            else
            {
                // Only X eases toward the car, while Y and Z are set outright. The fraction is
                // deltaTime * _tiempoLerp, so 5 at 60 fps closes about 8% of the gap per frame,
                // and Lerp clamps values above 1 to an instant snap.
                vDest = Vector3.Lerp(new Vector3(transform.position.x, Camaras[(int)_camaraActual].Altura, zCamara), new Vector3(_playerCar.position.x, Camaras[(int)_camaraActual].Altura, zCamara), Time.deltaTime * _tiempoLerp);
                // Within ±11 sideways speed, the roll is half the negated speed, and the negated
                // speed is kept in UVelX. Beyond that range the kept value is reused, so roll
                // stays within 5.5 degrees. For example, vx 4 gives -2 degrees, and a later vx 15
                // keeps -2.
                if (_playerCar.rigidbody.velocity.x <= 11 && _playerCar.rigidbody.velocity.x >= -11)
                {
                    UVelX = -_playerCar.rigidbody.velocity.x;
                    vRotation = new Vector3(0, 0, -_playerCar.rigidbody.velocity.x * 0.5f);
                }
                else
                {
                    vRotation = new Vector3(0, 0, UVelX * 0.5f);
                }
            }

            gameObject.transform.position = vDest;
            gameObject.transform.Rotate(vRotation);
        }
        else
        {
            // While in collision, the camera moves at most deltaTime * 100 units per frame (about
            // 1.7 at 60 fps) toward a point 10 behind and 5 or 10 above the car, and rotation
            // stays as last set.
            if(Camaras[(int)_camaraActual].PlayerPos)
            {
                transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(_playerCar.transform.position.x, _playerCar.transform.position.y + 5, _playerCar.transform.position.z - 10), Time.deltaTime * 100);
            }
            else
            {
                transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(_playerCar.transform.position.x, _playerCar.transform.position.y + 10, _playerCar.transform.position.z - 10), Time.deltaTime * 100);
            }
        }
    }

    public void setPlayerCar(Transform pCar)
    {
        _playerCar = pCar;

        // A "Conductor"-tagged target gets only one MoveTowards step here and Update does the
        // rest, while any other target is placed at once 3 above and 10 behind.
        if (pCar.gameObject.tag == "Conductor")
            transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(_playerCar.transform.position.x, _playerCar.transform.position.y + 10, _playerCar.transform.position.z - 10), Time.deltaTime * 100);
        else
            transform.position = new Vector3(_playerCar.transform.position.x, _playerCar.transform.position.y + 3, _playerCar.transform.position.z - 10);
    }

    [System.Serializable]
    public class Camara
    {
        public float Altura;
        public float Inclinacion;
        public float DesplazamientoZ;
        public bool PlayerPos;
    }

    private float UVelX;

    public void setCollision(float pFuerza)
    {
        // The force is scaled by 0.001, so 500 becomes 0.5.
        desplazamientoX = pFuerza * 0.001f;
        _collisionTime = cColisiontime;
    }

    public void setCameraInCollision(bool val)
    {
        _cameraInCollision = val;
    }

    public void changeCamera()
    {
        // Advances to the next enum value and wraps to Camara1 at MaxCamaras, then saves the
        // choice so the next Start uses it.
        _camaraActual = (eCamara)((int)_camaraActual + 1);
        if (_camaraActual == eCamara.MaxCamaras)
        {
            _camaraActual = eCamara.Camara1;
        }

        Configuration.Instance.setCamara(_camaraActual);
    }

    private float timercamera;
    private float desplazamientoX = 0.2f;

    /// <summary>
    /// Meant to be called repeatedly: the accumulated time picks a 0.05-unit nudge right, up, left
    /// or down in 0.01 s windows, does nothing between 0.04 and 0.05, and restarts at 0.05. Outside
    /// collisions Update sets the position outright, so a nudge lasts only until that write.
    /// </summary>
    public void CameraEffectNitro()
    {
        timercamera += Time.deltaTime;
        if (timercamera <= 0.01f)
        {
            transform.position = new Vector3(transform.position.x + 0.05f, transform.position.y, transform.position.z);
        }
        else if (timercamera <= 0.02f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z);
        }
        else if (timercamera <= 0.03f)
        {
            transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, transform.position.z);
        }
        else if (timercamera <= 0.04f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.05f, transform.position.z);
        }
        else if (timercamera >= 0.05f)
        {
            timercamera = 0;
        }

    }
	public void CameraEffectFadeOut(bool In){

	}
}
