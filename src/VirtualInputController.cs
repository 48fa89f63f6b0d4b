/*
 * Turns button, arrow and keyboard-axis calls into writes on the states of
 * m_controlledVirtualInput; VirtualInput.Update dispatches any change on its next pass. Each
 * method uses the looked-up state without a null check, so the list must hold an entry for that
 * type. Directional methods write Pressed or Up with -1, 0, 1 or the raw axis value. Action
 * methods only set Down and rely on the state being volatile, so that the next Down counts as a
 * change again.
 */
using UnityEngine;

public class VirtualInputController : MonoBehaviour {
	
    public VirtualInput m_controlledVirtualInput = null;
	
	public void LeftArrowPressed() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Horizontal);

        inputState.btnState = ButtonState.Pressed;
        inputState.value = -1; 
	}
	
	public void LeftArrowUp() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Horizontal);
		// If right was pressed after left, the value is 1 here, so releasing left leaves the state
		// Pressed in the right direction.
		if(inputState.value != -1) return;	//다른 방향 화살표를 누르는 중일 때에는 무시된다.
		
        inputState.btnState = ButtonState.Up;
        inputState.value = 0; 
	}

    public void RightArrowPressed() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Horizontal);

        inputState.btnState = ButtonState.Pressed;
        inputState.value = 1;
        
    }

    public void RightArrowUp() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Horizontal);
		// Same rule as LeftArrowUp for the opposite direction: only a value of exactly 1 is
		// released.
		if(inputState.value != 1) return;	//다른 방향 화살표를 누르는 중일 때에는 무시된다.
		
        inputState.btnState = ButtonState.Up;
        inputState.value = 0;
        
    }

    public void UpArrowPressed() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Vertical);
        inputState.btnState = ButtonState.Pressed;
        inputState.value = 1; 
    }

    /// <summary>
    /// Unlike the horizontal pair, the up and down releases do not check the current value, so
    /// releasing one clears the other.
    /// </summary>
    public void UpArrowUp() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Vertical);
		
        inputState.btnState = ButtonState.Up;
        inputState.value = 0;
    }

    public void DownArrowPressed() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Vertical);

        inputState.btnState = ButtonState.Pressed;
        inputState.value = -1;
    }

    public void DownArrowUp() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Vertical);
		
        inputState.btnState = ButtonState.Up;
        inputState.value = 0;
    }

	//키보드에서 실행되는 로직이다.
	public void Horizontal() {
		float value = Input.GetAxis("Horizontal");
		
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Horizontal);
		// Values under 0.1 in magnitude count as released: an axis of 0.05 gives Up with 0, while
		// 0.6 gives Pressed with 0.6.
		if( Mathf.Abs(value) < 0.1) {
        	inputState.btnState = ButtonState.Up;
        	inputState.value = 0; 
					
		} else {
        	inputState.btnState = ButtonState.Pressed;
        	inputState.value = value; 
		}
	}
	
	public void Vertical() {
		float value = Input.GetAxis("Vertical");
		
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Vertical);
		
		if( Mathf.Abs(value) < 0.1) {
        	inputState.btnState = ButtonState.Up;
        	inputState.value = 0; 
					
		} else {
        	inputState.btnState = ButtonState.Pressed;
        	inputState.value = value; 
		}
	}
	
	public void Avoid() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Avoid);
        // The value is left as it was, so only the change of btnState to Down is detected.
        inputState.btnState = ButtonState.Down;
	}
	
	public void Attack() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.Attack);
        inputState.btnState = ButtonState.Down;
	}
	
	public void GoToGameMenu() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.GoToGameMenu);
        inputState.btnState = ButtonState.Down;
	}
	
	public void ChangeWeapon() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.ChangeWeapon);
        inputState.btnState = ButtonState.Down;
	}

    public void UseSkill(ReactionParameter parameter)
    {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.UseSkill);
        inputState.btnState = ButtonState.Down;
        // parameter1 is cast to int and stored boxed. IsUpdated does not compare it, so it reaches
        // the target only together with a btnState change.
        inputState.parameter = (int)parameter.parameter1;
    }
	
	public void UseSkillSlot1() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.UseSkillSlot1);
        inputState.btnState = ButtonState.Down;
	}
	public void UseSkillSlot2() {
        VirtualInputState inputState = m_controlledVirtualInput.GetInputStateProperty(InputStateType.UseSkillSlot2);
        inputState.btnState = ButtonState.Down;
	}
}
