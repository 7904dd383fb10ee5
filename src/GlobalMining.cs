/*
 * Every sixty seconds of frame time, adds GlobalMining.INC coins while MiningController.Active is
 * set.
 */
using UnityEngine;

public class GlobalMining : MonoBehaviour
{
	public static int INC;

	private float timeLeft = 60.0f;

	void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft < 0)
		{
			if (MiningController.Active)
			{
				HackCoins.Add(INC);
			}
			timeLeft = 60.0f;
		}
	}
}
