using UnityEngine;
/*
 * Script para enviar mensajes al target explícito (en el inspector), enviando nombre del objeto o de la tag.
 * Posibilidad de enviar nombre o tag en una condición check=namo or tag.
 * Recordar poner matiz en el collider del object!!!
 * 
*/
public class SendMessager : MonoBehaviour 
{
	//tipos de checks para compactar el mensaje
	public enum TypeCheck{none,name,tag};
	//tipo de send a enviar
	public enum TypeSend{none,name,tag,_event};
	/// <summary>
	/// Values are powers of two so several events combine in one mask; no value uses bit 1.
	/// </summary>
	[System.Flags]
	//tipo de evento (máscara)
	public enum TypeEvent
	{
		OnTriggerEnter=2,
		OnTriggerExit=4,
		OnTriggerStay=8,
		OnCollisionEnter=16,
		OnCollisionExit=32,
		OnCollisionStay=64
	};
	public GameObject target;
	public string metodeName;
	public string sendValue;
	public TypeSend typeSend;
	public TypeCheck typeCheck = TypeCheck.name;
	public string checkValue;
	[BitMaskAttribute (typeof(TypeEvent))]
	public TypeEvent typeEvent;
	//Método general para todos los eventos y si su collider es no nulo
	private void Send(Collider collider,TypeEvent _event)
	{
		Send(collider,null,_event);
	}
	//Método general para todos los eventos y si el collider de la colisión es no nulo
	private void Send(Collision collision,TypeEvent _event)
	{
		Send(null,collision,_event);
	}
	//Método Send con collider o con collision, uno nulo siempre.
	private void Send(Collider collider,Collision collision, TypeEvent _event)
	{
		// Stays false unless the check passes, so an unmatched object sends nothing.
		bool valid=false;
		// posibles variables
		string nameObject=string.Empty;
		string tagObject = string.Empty;
		//comprobar collider o collision
		if(collider!=null)
		{
			//obtener nombre y tag
			nameObject=collider.name;
			tagObject=collider.tag;
		}
		else if(collision!=null)
		{
			//obtener nombre y tag
			nameObject=collision.collider.name;
			tagObject=collision.collider.tag;
		}
		// With none every contact passes; name and tag compare exactly against checkValue.
		switch (typeCheck) 
		{
			case TypeCheck.none:
				valid=true;
				break;
			case TypeCheck.name:
				if(nameObject==checkValue)
					valid=true;
				break;
			case TypeCheck.tag:
				if(tagObject==checkValue)
					valid=true;
				break;
			default:
				break;
		}
		// With none the inspector's sendValue is sent unchanged; otherwise it is overwritten on
		// every event, even when the check fails.
		switch (typeSend) 
		{
			case TypeSend.none:
			break;
		case TypeSend.name:
			//asignar nombre del objeto
			sendValue=nameObject;
			break;
		case TypeSend.tag:
			//asignar tag del objeto
			sendValue=tagObject;
			break;
		case TypeSend._event:
			//asignar eventos comprobados
			sendValue=_event.ToString();
			break;
		default:
			break;
		}
		if(valid)
			target.SendMessage(metodeName,sendValue,SendMessageOptions.DontRequireReceiver);
	}
	//Método OnTriggerEnter
	void OnTriggerEnter(Collider coll)
	{
		// Each handler forwards only when its own bit is set in the mask.
		if((typeEvent & TypeEvent.OnTriggerEnter) == TypeEvent.OnTriggerEnter)
		{
			Send (coll,TypeEvent.OnTriggerEnter);		
		}
	}
	//Método OnTriggerExit
	void OnTriggerExit(Collider coll)
	{
		if((typeEvent & TypeEvent.OnTriggerExit) == TypeEvent.OnTriggerExit)
		{
			Send (coll,TypeEvent.OnTriggerExit);		
		}
	}
	//Método OnTriggerStay
	 void OnTriggerStay(Collider coll)
	{
		if((typeEvent & TypeEvent.OnTriggerStay) == TypeEvent.OnTriggerStay)
		{
			Send (coll,TypeEvent.OnTriggerStay);	
		}
	}
	//Método OnCollisionEnter
	void OnCollisionEnter(Collision coll)
	{
		if((typeEvent & TypeEvent.OnCollisionEnter) == TypeEvent.OnCollisionEnter)
		{
			Send (coll,TypeEvent.OnCollisionEnter);		
		}
	}
	//Método OnCollisionExit
	void OnCollisionExit(Collision coll)
	{
		if((typeEvent & TypeEvent.OnCollisionExit) == TypeEvent.OnCollisionExit)
		{
			Send (coll,TypeEvent.OnCollisionExit);		
		}
	}
	//Método OnCollisionStay
	 void OnCollisionStay(Collision coll)
	{
		if((typeEvent & TypeEvent.OnCollisionStay) == TypeEvent.OnCollisionStay)
		{
			Send (coll,TypeEvent.OnCollisionStay);		
		}
	}
}
