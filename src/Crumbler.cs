/*
 * Makes a group of child cubes crumble away. Cubes are grouped into rows by their local y position
 * and shuffled within each row. One HOTween sequence then drops each cube 50 units and shrinks it
 * to zero, with start times staggered by small random steps. The sequence shows the parent when it
 * starts and hides it when it completes.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class Crumbler : MonoBehaviour {

	public Transform cubesParent;

	List<Transform> shuffledCubeList = new List<Transform>();
	List<Transform> cubes;

	void Start () {
		// collect all cubes
		cubes = new List<Transform>(cubesParent.GetComponentsInChildren<Transform> ());
		// remove parent
		cubes.Remove (cubesParent);

		Dictionary<float, List<Transform>> cubesOnRowsDictionary = new Dictionary<float, List<Transform>>();
		cubes.Sort((x,y) => x.localPosition.y.CompareTo(y.localPosition.y));

		foreach(Transform cube in cubes){
			// Cubes share a row only when their y values are exactly equal, because the float
			// itself is the key.
			if(!cubesOnRowsDictionary.ContainsKey(cube.localPosition.y)){
				cubesOnRowsDictionary.Add(cube.localPosition.y, new List<Transform>());
			}
			cubesOnRowsDictionary[cube.localPosition.y].Add(cube);
	    }
		
		foreach(KeyValuePair<float, List<Transform>> entry in cubesOnRowsDictionary){
			shuffledCubeList.AddRange(Shuffle(entry.Value));
		}
		
		Sequence mySequence = new Sequence(new SequenceParms().AutoKill(false));
		mySequence.ApplyCallback(CallbackType.OnStart, () => cubesParent.gameObject.SetActive(true));
		mySequence.ApplyCallback(CallbackType.OnComplete, () => cubesParent.gameObject.SetActive(false));
		float randomPointInTime = 0;
		foreach(Transform cube in shuffledCubeList){
			mySequence.Insert(randomPointInTime, 
			           HOTween.To(cube, 1, new TweenParms().Prop("localPosition", cube.localPosition - new Vector3(0, 50, 0)).Ease(EaseType.EaseInCubic)));
			mySequence.Insert(randomPointInTime, 
			           HOTween.To(cube, 0.7f, new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInCirc)));
			// Each cube starts 0 to 0.05 s after the previous one, so with 20 cubes the last
			// starts at most 0.95 s after the first.
			randomPointInTime += Random.Range(0, 0.05f);
		}
		mySequence.Play();
	}

	/// <summary>
	/// Picks and removes random elements until the input is empty, so the caller's list ends up
	/// empty.
	/// </summary>
	List<T> Shuffle<T>(List<T> array){
		List<T> shuffledList = new List<T> ();
		while (array.Count > 0) {
			int randomIndex = Random.Range(0, array.Count);
			shuffledList.Add(array[randomIndex]);
			array.RemoveAt(randomIndex);
		}
		return shuffledList;
	}

}
