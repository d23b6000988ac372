/*
 * Contract for showing, hiding and interacting with a product's model.
 */
using UnityEngine;
interface ISignPersonality
{
	void Init();
	void Free();
	void AppearModel(string productName,GameObject theProductObj,string orderlist);
	void DisappearModel();
	void InteractModel();
	
}
