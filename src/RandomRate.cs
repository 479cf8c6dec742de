/*
 * Picks an index at random with probability proportional to its weight.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class RandomRate : MonoBehaviour {

	public static int Get(float[] rates){

		float sum = 0;
		foreach(float rate in rates){
			sum += rate;
		}

		// With weights {1, 3} and a draw of 2.0, subtracting 1 leaves 1 and subtracting 3 goes
		// negative, so index 1 is returned.
		float random = Random.value * sum;
		for(int i = 0; i < rates.Length; i++){
			random -= rates[i];
			if (random < 0){
				return i;
			}
		}
		return 0;
	}
}
