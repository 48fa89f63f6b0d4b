/*
 * Keeps a list of input states by type and forwards their changes to targets. Writers set btnState
 * and value on a VirtualInputState. Each frame VirtualInput.Update asks every targeted state
 * whether those two fields differ from the last pair it saw. On a change it calls SendMessage on
 * the target with the state's type name and the state itself, then resets volatile states. Lookups
 * by type return the first match in the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class VirtualInputState {
    public Component				target		 = null;
	public InputStateType			type 		 = InputStateType.None;
    public bool						isVolatile   = false;		///<Pressed, Up 상태가 끝나고 나면 자동으로 none 상태가 된다.
	[HideInInspector] public float	value		 = 0;   
	public System.Object parameter = null;
	[HideInInspector] public ButtonState btnState = ButtonState.None;
	
	
	private ButtonState oldBtnState     = ButtonState.None;
	private float oldValue			    = 0;
	
	public bool IsUpdated() {
		// Only btnState and value are compared, so a new parameter alone is not reported. For
		// example, Pressed with -1 after None with 0 returns true once, then false until a field
		// changes again.
		if(oldBtnState != btnState || oldValue != value) {
			oldBtnState = btnState;
			oldValue = value;
			return true;
		}
		
		return false;
	}
	
	public void Reset() {
        btnState = ButtonState.None;
		value = 0;
		// Clearing the old pair as well means the reset itself is not reported as a change on the
		// next check.
		oldBtnState = ButtonState.None;
		oldValue = 0;
	}
}



[AddComponentMenu("")]
public class VirtualInput : MonoBehaviour {
    public List<VirtualInputState> m_inputStateList = new List<VirtualInputState>();
	
	public void SetInputState( InputStateType type, ButtonState btnstate, float value) {
		
		VirtualInputState inputState =  m_inputStateList.Find( (rhs) => {return rhs.type == type ; } );
		if(inputState == null) {
			Debug.Log(string.Format("Coundn't find inputState named : {0}",type.ToString()));
			return;
		}
		
        inputState.type = type;
		inputState.value = value;
        inputState.btnState = btnstate;
	}

    public VirtualInputState GetInputStateProperty(InputStateType type)
    {

        VirtualInputState inputState = m_inputStateList.Find((rhs) => { return rhs.type == type; });
        return inputState;
    }
	public float GetInputValue(InputStateType type) {
		VirtualInputState inputState = GetInputStateProperty(type);
		if(inputState == null) return 0;
		return inputState.value;
	}
	
	public ButtonState GetBtnState(InputStateType type) {
		VirtualInputState inputState = GetInputStateProperty(type);
		if(inputState == null) return ButtonState.None;
		return inputState.btnState;
	}

    public void SetTarget(InputStateType type, Component target) {
        VirtualInputState inputState = GetInputStateProperty(type);
        if (inputState == null) return;

        inputState.target = target;
    }
	public void Start() {
		foreach(VirtualInputState state in m_inputStateList) {
			state.Reset();
		}		
	}
	
	public void Update() {
		foreach(VirtualInputState state in m_inputStateList) {
            if (null == state.target) continue;
			
            if (state.IsUpdated() == true) {
                state.target.SendMessage(state.type.ToString(), state, SendMessageOptions.DontRequireReceiver);
				if(state.isVolatile) state.Reset();
            }
        }
	}
}
