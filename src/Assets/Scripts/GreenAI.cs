/*
 * Empty base for unit AI; subclasses override InitAI and UpdateAI.
 */
using UnityEngine;


public class GreenAI
{

	public virtual void UpdateAI(GreenUnit greenObj)
	{
	}

	public virtual void InitAI(GreenUnit greenObj)
	{
	}
}
