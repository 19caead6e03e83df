/*
 * Gathers every HTControl in the scene into HOTween sequences keyed by HTSequenceId and plays them
 * forwards or backwards on request. PopulateSequenceDictionary must run before Play. It builds one
 * sequence per id and inserts each control's tween at that control's delay. A second dictionary
 * records which controls belong to each id, so later passes skip controls already added and Play
 * can set each control's ease direction. Play raises Start straight away and raises Complete when
 * the sequence finishes or rewinds, then runs any callback it was given.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using System;
using System.Linq;


/// <summary>
/// HTSequence
///  
/// Builds tween sequences from the HTControl components in the scene and plays them by id.
/// 
/// </summary>
public class HTSequence : MonoBehaviour {

    private static HTSequence instance;
    /// <summary>
    /// One sequence per id. AutoKill(false) keeps each sequence alive after it finishes so it can
    /// be played again.
    /// </summary>
    private Dictionary<HTSequenceId, Sequence> sequenceDictionary = new Dictionary<HTSequenceId, Sequence>();
    /// <summary>
    /// The controls inserted into each id's sequence. Entries are added together with
    /// sequenceDictionary and removed together with it in Remove.
    /// </summary>
    private Dictionary<HTSequenceId, List<HTControl>> _sequenceControlsDictionary = new Dictionary<HTSequenceId, List<HTControl>>();

	public delegate void HTSequenceCompleteHandler(HTSequenceEventArgs args);
	public event HTSequenceCompleteHandler Complete;
	public event HTSequenceCompleteHandler Start;
    public static HTSequence Instance
    {
        get
        {
            // If no instance has registered, the scene is searched. The result is null if no
            // HTSequence is present.
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<HTSequence>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
            return;
        }
        instance = this;
    }
	private void SetActiveRecursively(GameObject go, bool active) {
		go.SetActive(active);
		foreach (Transform t in go.transform) {
			SetActiveRecursively(t.gameObject, active);
		}
	}

	private void OnComplete(HTSequenceEventArgs e) {
		if(Complete != null)
			Complete(e);
	}
	private void OnStart(HTSequenceEventArgs e) {
		if(Start != null)
			Start(e);
	}

    public void PopulateSequenceDictionary()
    {
        // Unity's FindObjectsOfType returns only active objects, so controls on inactive objects
        // are not collected by this call.
        var controls = new List<HTControl>((FindObjectsOfType(typeof(HTControl)) as HTControl[]));

        foreach (var control in controls)
        {
            // The first control for an id creates that id's sequence, and later controls join it.
            // For example, three controls named MainMenuScreen give one sequence with three
            // tweens, each starting at its own delay.
            if (!sequenceDictionary.ContainsKey(control.animationName))
            {
                var sequence = new Sequence(new SequenceParms()
                    .UpdateType(control.updateType)
                    .AutoKill(false));

                var tween = control.GetTween();
                var containerControls = new List<HTControl>();
                containerControls.Add(control);

                // A tween using the AnimationCurve ease needs the control's curve assigned to it.
                if (control.easeType == EaseType.AnimationCurve)
                    tween.easeAnimationCurve = control.curve;

                sequence.Insert(control.delay, tween);
                _sequenceControlsDictionary.Add(control.animationName, containerControls);

                sequenceDictionary.Add(control.animationName, sequence);
            }
            else if (!_sequenceControlsDictionary[control.animationName].Contains(control))
            {
                var tween = control.GetTween();

                if (control.easeType == EaseType.AnimationCurve)
                    tween.easeAnimationCurve = control.curve;

                sequenceDictionary[control.animationName].Insert(control.delay, tween);
                _sequenceControlsDictionary[control.animationName].Add(control);
            }
        }
    }


    void OnDestroy()
    {
        foreach (var sequence in sequenceDictionary.Values)
        {
            // Because AutoKill is off, the sequences are killed here when this object is
            // destroyed.
            sequence.Kill();
        }

    }

    public void CompleteSequence(HTSequenceId sequenceName){
        // Jumps the sequence to its end. An unknown id is ignored silently, whereas Play logs an
        // error.
        if(sequenceDictionary.ContainsKey(sequenceName))
            sequenceDictionary[sequenceName].Complete();
    }

    public void Play(HTSequenceId sequenceName)
    {
        Play(sequenceName, false, 1, null);
    }
    public void Play(HTSequenceId sequenceName, bool reverse)
    {
        Play(sequenceName, reverse, 1, null);
    }
    public void Play(HTSequenceId sequenceName, bool reverse, float timeScale)
    {
        Play(sequenceName, reverse, timeScale, null);
    }

    public void Play(HTSequenceId sequenceName, bool reverse, float timeScale, TweenDelegate.TweenCallback onComplete)
    {
        if (!sequenceDictionary.ContainsKey(sequenceName))
        {
            Debug.LogError("You are trying to play a sequence that does not exist : " + sequenceName);
            return;
        }


        var sequenceControls = _sequenceControlsDictionary[sequenceName];

        foreach (var control in sequenceControls)
        {
            // Each control adjusts its ease for the direction before the sequence moves.
            control.UpdateEaseType(reverse);
        }

        var seq = sequenceDictionary[sequenceName];

        // Every Play sets the time scale, and the shorter overloads pass 1.
        seq.timeScale = timeScale;
        if (!reverse)
        {

            // A forward play ends with OnComplete and a backward play ends with OnRewinded. Both
            // branches raise the same Complete event, with isReverse telling the two apart.
            seq.ApplyCallback(CallbackType.OnComplete, () =>
            {
                OnComplete(new HTSequenceEventArgs { animationName = sequenceName, isReverse = reverse });

                if (onComplete != null)
                    onComplete();
            }
            );
            seq.PlayForward();
            OnStart(new HTSequenceEventArgs { animationName = sequenceName, isReverse = reverse });
        }
        else
        {
            seq.ApplyCallback(CallbackType.OnRewinded, () =>
            {
                OnComplete(new HTSequenceEventArgs { animationName = sequenceName, isReverse = reverse });
                if (onComplete != null)
                    onComplete();

            }
            );
            seq.PlayBackwards();
            OnStart(new HTSequenceEventArgs { animationName = sequenceName, isReverse = reverse });
        }

    }



    public void Remove(HTSequenceId sequenceId)
    {
        if (sequenceDictionary.ContainsKey(sequenceId))
        {
            sequenceDictionary[sequenceId].Kill();
            sequenceDictionary.Remove(sequenceId);
            // The control list is removed along with the sequence, so a later
            // PopulateSequenceDictionary call rebuilds this id from whatever controls are still
            // found.
            _sequenceControlsDictionary[sequenceId].Clear();
            _sequenceControlsDictionary.Remove(sequenceId);
        }
    }



		
}
