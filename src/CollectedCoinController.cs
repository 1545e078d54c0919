/*
 * Hides its own object on Awake. It then animates a group of coins from one transform to another
 * in unscaled time while every child coin slides into the group's centre.
 */
using UnityEngine;

public class CollectedCoinController:MonoBehaviour{
	void Awake(){
		gameObject.SetActive(false);
	}

	public void collectedCoinAnimation(Transform coinsTransform,Transform moveFrom,Transform moveTo,float childScale,float childDuration,float parentDuration,bool destroyOnComplete=false){
		
			TweenAction ta=TweenAction.addTweenAction(coinsTransform.gameObject,delegate(float value){
				// The start and end positions are read on every step, so the group follows either
				// transform if it moves.
				coinsTransform.position=Vector3.Lerp(moveFrom.position,moveTo.position,value);
			},new Vector2(0,1),parentDuration);
			ta.ignoreTimeScale(true);
			coinsTransform.gameObject.SetActive(true);
			for(int i=0;i<coinsTransform.childCount;i++){
				Transform child=coinsTransform.GetChild(i);
                // Each child's start position is captured inside the loop, so every child has its
                // own lerp start.
                Vector3 currentLocalPosition = child.localPosition;
                TweenAction ta2=TweenAction.addTweenAction(child.gameObject,delegate(float value){
					child.localPosition=Vector3.Lerp(currentLocalPosition,new Vector3(0,0,0),value);
				},new Vector2(0,1),childDuration);
				ta2.ignoreTimeScale(true);
			}
			gameObject.SetActive(true);
			if(destroyOnComplete){
				// With destroyOnComplete, the group is removed both by a timer of parentDuration
				// and when the parent tween finishes.
				Destroy(coinsTransform.gameObject,parentDuration);
				ta.onFinish+=delegate {
					Destroy(coinsTransform.gameObject);
				};
			}
		
	}

}
