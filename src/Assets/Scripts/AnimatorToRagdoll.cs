using UnityEngine;
using System.Collections.Generic;

// Conductor (tag "Conductor"): sentado en la moto (partes kinematicas y sin colliders, la mano en la
// mancuerna de la moto) o, despues del choque, ragdoll: la cadera "hip" sale volando con la moto.
public class AnimatorToRagdoll : MonoBehaviour
{
	//Punto de la mano que Game ajusta a la mancuerna de la moto
	[SerializeField]
	private GameObject _manoPoint;

	//Cadera del ragdoll, el hijo "hip"
	[SerializeField]
	private Transform _hip;

	//Velocidad hacia arriba al salir despedido
	[SerializeField]
	private float _impulsoArriba = 6f;

	private Rigidbody[] _rigidbodies;		//de los hijos, no el mio
	private Collider[] _colliders;			//de los hijos, no el mio

	private bool _sentado;

	void Awake()
	{
		//Guardo las partes ahora: despues del choque la cadera ya no es hija mia
		List<Rigidbody> _listaRb = new List<Rigidbody>();
		foreach(Rigidbody _rb in GetComponentsInChildren<Rigidbody>())
		{
			if(_rb.gameObject != gameObject)
				_listaRb.Add(_rb);
		}
		_rigidbodies = _listaRb.ToArray();

		List<Collider> _listaCol = new List<Collider>();
		foreach(Collider _col in GetComponentsInChildren<Collider>())
		{
			if(_col.gameObject != gameObject)
				_listaCol.Add(_col);
		}
		_colliders = _listaCol.ToArray();
	}

	//Se sienta en la moto (sin animacion: queda sentado en el acto)
	public void setSitDown(ePlayerCarType pTipoMoto)
	{
		rigidbody.isKinematic = true;
		SetChildRigidBodiesKinimatic(true);
		SetChildCollider(false);

		_sentado = true;
	}

	//Termino de sentarse
	public bool IsAnimationFinsh()
	{
		return _sentado;
	}

	//Posicion de la mano en el mundo
	public Vector3 getManoPoint()
	{
		return _manoPoint.transform.position;
	}

	//Partes del cuerpo kinematicas (sentado) o libres (ragdoll)
	public void SetChildRigidBodiesKinimatic(bool pKinematic)
	{
		foreach(Rigidbody _rb in _rigidbodies)
			_rb.isKinematic = pKinematic;
	}

	//Lanza el cuerpo con la velocidad de la moto y un poco hacia arriba
	public void FuerzaALaEspina(Vector3 pVelocidad)
	{
		_sentado = false;

		_hip.rigidbody.velocity = pVelocidad + Vector3.up * _impulsoArriba;
	}

	//Colliders de las partes: apagados sentado, prendidos como ragdoll
	public void SetChildCollider(bool pEnabled)
	{
		foreach(Collider _col in _colliders)
			_col.enabled = pEnabled;
	}

	void OnDestroy()
	{
		//La cadera suelta (CarController la saca de la moto al chocar) se va conmigo
		if(_hip != null && _hip.parent == null)
			Destroy(_hip.gameObject);
	}
}
