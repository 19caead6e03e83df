using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class CrumblingPlatform : GenericPlatform
{
	//Fields
	//--------------------------------------------------------------------------------
	public Transform cubesParent;
	
	private List<Transform> cubes;
    private List<Transform> shuffledCubeList = new List<Transform>();
	
	// sequence that will fracture and split it up
	private Sequence fractureSequence;
	
	//Methods
	//--------------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		
		this.CreateFractureSequence();
	}
	
	private void CreateFractureSequence()
	{
		// put everythin in a list
		cubes = new List<Transform>(cubesParent.GetComponentsInChildren<Transform>());
		// GetComponentsInChildren includes the parent itself, so it is removed to leave only the
		// cubes.
		cubes.Remove(cubesParent);
		
		// Cubes are grouped by exact local y, so cubes at slightly different heights form separate
		// layers.
		Dictionary<float, List<Transform>> dict = new Dictionary<float, List<Transform>>();
		
		// sort the cubes list in an ascending order based on y height
		cubes.Sort((x,y) => x.localPosition.y.CompareTo(y.localPosition.y));
		
		// create a dictionary containing the height and the corresponding cubes in a list
		foreach(Transform cube in cubes)
		{
			if(dict.ContainsKey(cube.localPosition.y) == false)
				dict.Add(cube.localPosition.y, new List<Transform>());
			
			dict[cube.localPosition.y].Add(cube);
		}
		
		// add the items to the shuffled cube list
		//  we will only shufffle for each key in the dictionary
		//  since we want one layer to collapse after the other
		foreach(KeyValuePair<float, List<Transform>> pair in dict)
		{
			// Shuffle empties each layer's list as it copies it, leaving shuffledCubeList as the
			// only full list of cubes.
			shuffledCubeList.AddRange(Shuffle(pair.Value));
		}
		
		// create sequence
		this.fractureSequence = new Sequence(new SequenceParms().AutoKill(false));
		
		// we will loop through the shuffled cube list,
		//  each has an offset as the tween goes on
		float randomPointInTime = 0;
		foreach(Transform cube in shuffledCubeList)
		{
			// down
			this.fractureSequence.Insert(randomPointInTime, 
				HOTween.To(cube, 1.5f, new TweenParms()
					.Prop("localPosition", cube.localPosition - new Vector3(0,50,0))
					.Ease(EaseType.EaseInCubic)));
			
			// scale it into 0
			this.fractureSequence.Insert(randomPointInTime, 
				HOTween.To(cube, 1f, new TweenParms()
					.Prop("localScale", Vector3.zero)
					.Ease(EaseType.EaseInCirc)));
			
			// Each cube starts 0 to 0.05 seconds after the previous one; with 100 cubes the last
			// starts at most 5 seconds in, or 2.5 seconds at double time scale.
			randomPointInTime += UnityEngine.Random.Range(0f, 0.05f);
		}
        this.fractureSequence.timeScale = 2.0f;

		// finally hide it
		cubesParent.gameObject.SetActive(false);
	}
	
	public override void OnDespawn()
	{
		this.fractureSequence.Pause();
		// Rewinding restores every cube's position and scale before the platform is reused.
		this.fractureSequence.Rewind();
		
		// bring back the platform
		this.platformRenderer.enabled = true;
		platformRenderer.gameObject.collider.enabled = true;
		cubesParent.gameObject.SetActive(false);
		
		base.OnDespawn();
	}
	
	public override void OnPlayerEnter()
	{
		base.OnPlayerEnter();
		
		// Playing only from a paused state stops repeated entries from restarting a collapse
		// already under way.
		if(this.fractureSequence.isPaused)
		{
			cubesParent.gameObject.SetActive(true);
			// The solid renderer and collider give way to the loose cubes, so the player falls
			// through.
			this.platformRenderer.enabled = false;
			platformRenderer.gameObject.collider.enabled = false;
			this.fractureSequence.Play();
		}
	}
	
	/// <summary>
	/// Just a simple shuffle
	/// </summary>
	private List<T> Shuffle<T>(List<T> array)
	{
		List<T> list = new List<T>();
		
		while(array.Count > 0)
		{
			// The integer Range overload excludes its upper bound, so the index always stays
			// within the list.
			int chosenIndex = UnityEngine.Random.Range(0, array.Count);
			list.Add(array[chosenIndex]); // add to the random list
			array.RemoveAt(chosenIndex);
		}

		return list;
	}
}
