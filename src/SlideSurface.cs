/*
 * Surface that pushes Chubby along dir: full force while he slides, 0.6 of it on a slope he stands
 * on, and none otherwise.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class SlideSurface : SurfaceModifier 
{

    public int dir = 1;
    public bool isSlope;
    
    protected void FixedUpdate()
    {
        
        if(_targets.Count == 0) return;

        foreach(SurfaceModifierTarget target in _targets) {
            
            _controller = target.TargetController;

            // These checks return from the whole step, so any later targets are not processed.
            if(_controller == null){
                return;
            }
            if(_controller.GetComponent<Character>() == null) {
                return;
            }
            if(_controller.GetComponent<Chubby>() == null) {
                return;
            }
            
            // AddedForce is a single value for the surface, so the last target handled sets it.
            if(_controller.GetComponent<Chubby>().isSliding) {
                AddedForce.x = dir;
            } else if(isSlope && _controller.GetComponent<Chubby>().controller.StandingOnCollider.gameObject == gameObject) {
                    AddedForce.x = 0.6f*dir;
            } else {
                AddedForce.x = 0;
            }
            
            
        }
    }

}
