/*
 * A background character in the ending scene that moves by one of four states while drifting with
 * the map scroll. Start records its spawn position and rotation, parents it to the room root, and
 * begins flying. Each fixed step shifts the target and spawn by the scroll velocity, applies the
 * current state's motion to pos and euler, and writes both back to the transform.
 */
using UnityEngine;

public class EndingChar: GameObj
{
	public static int END_FLY = 1;
	public static int END_ESCAPE = 2;
	public static int END_DIE = 3;
	public static int END_COMEBACK = 4;

	void Start (){
		spawnPos = this.transform.position;
		euler = this.transform.eulerAngles;
		startEulerZ = euler.z;

		setState(END_FLY);

		this.transform.parent = MapManager.rootRoom.transform;
	}
	
	void FixedUpdate (){
		stateFrame ++;
		targetPos		+= MapManager.scrollVel;
		spawnPos		+= MapManager.scrollVel;
		pos = this.transform.position;
		
		if(state == END_FLY){
			// It picks a new random height target every 60 steps and a new x target every 110
			// steps. It accelerates toward the target while more than 0.2 away, and the 0.9
			// damping keeps its speed bounded.
			if(stateFrame % 60 == 1){
				targetPos.y	= spawnPos.y + (-3+Common.Rnd(6f));
			}
			if(stateFrame % 110 == 1){
				targetPos.x	= spawnPos.x + (-1+Common.Rnd(2f));
			}
			if(Common.getDist3(pos - targetPos) > 0.2f){
				if(pos.x < targetPos.x){
					vel.x += 0.004f;
				}
				if(pos.x > targetPos.x){
					vel.x -= 0.004f;
				}
				if(pos.y < targetPos.y){
					vel.y += 0.006f;
				}
				if(pos.y > targetPos.y){
					vel.y -= 0.006f;
				}
			}
			
			// Tilts with vertical speed: a vel.y of 0.01 gives -1.2 degrees.
			euler.z = startEulerZ + vel.y * -120f;
			pos += vel + MapManager.scrollVel;
			vel *= 0.9f;
			
			// A random forward jump on the first step offsets each instance's retarget timing.
			if(stateFrame == 1){
				stateFrame = stateFrame + Common.Rnd(110);
			}
		}
		if(state == END_ESCAPE){
			vel.y += 0.001f;
			vel.x -= 0.001f;
			this.transform.LookAt(this.transform.position + vel * 3f + MapManager.scrollVel);
			euler = this.transform.eulerAngles;
			pos += vel + MapManager.scrollVel;
		}
		if(state == END_DIE){
			vel.y -= 0.001f;
			vel.x += 0.001f;
			pos += vel + MapManager.scrollVel;
			if(stateFrame > 110){
				vel.x = vel.y = 0f;
			}
		}
		if(state == END_COMEBACK){
			if(stateFrame < 110){
				vel.y += 0.001f;
				vel.x -= 0.001f;
			}else{
				setState(EndingChar.END_FLY);
			}
			pos += vel + MapManager.scrollVel;
		}
		this.transform.eulerAngles = euler;
		this.transform.position = pos;
	}
}
