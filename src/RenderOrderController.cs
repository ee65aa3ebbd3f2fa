/*
 * Renders a disabled water camera and raises a depth-map event by hand from OnGUI, at most once
 * per frame, according to a static draw mode that the SetDepthMode console command changes. In
 * Default mode it alternates: one frame renders water, the next raises DrawDepthMaps, and then it
 * repeats. The other modes render water, depth or both every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// Used to control rendering order between water & depth
/// </summary>
public class RenderOrderController : MonoBehaviour {
    private Camera _waterCamera;
    private int _callsPerFrame;
    
    public enum Steps {
        Water,
        Shadow,
        Count
    }


    public static event Action DrawDepthMaps;

    public enum DrawMode {
        Default,        //Swap back and forth between water and shadows
        BothAlways,     //Water, Shadow, Water, Shadow
        WaterOnly,      //Water every time
        DepthOnly       //"Shadow" as in depthWrite, non-shadow
    }
    
    private Steps _currentStep = Steps.Water;
    private static DrawMode _drawMode = DrawMode.WaterOnly;

    static RenderOrderController()
    {
        // The argument must be an exact enum name, because Enum.Parse throws otherwise; SHADOW_ON
        // is enabled globally for every mode except WaterOnly.
        ConsoleInputListener.ListenFor("SetDepthMode", (mode) => {
            _drawMode = (DrawMode)Enum.Parse(typeof(DrawMode), mode);

            if (_drawMode != DrawMode.WaterOnly) {
                Shader.EnableKeyword("SHADOW_ON");   
            } else {
                Shader.DisableKeyword("SHADOW_ON");
            }
        });
    }

    private void OnEnable()
    {
       _waterCamera = GetComponent<Camera>();
       // The camera is disabled so it renders only through the explicit Render calls below.
       _waterCamera.enabled = false;
    }
    
    private void Update()
    {
        _callsPerFrame = 0;
    }

    private void OnGUI()
    {
        // OnGUI can run several times per frame. Only the first Repaint event after Update resets
        // the counter proceeds, because the post-increment makes every later call see a non-zero
        // count.
        if (Event.current.type != EventType.Repaint ||  _callsPerFrame++ != 0) {
            return;
        }
        
        switch (_drawMode) {
            case DrawMode.Default: {   //Swap
                break;
            }
            case DrawMode.BothAlways: {
                _waterCamera.Render();

                if (DrawDepthMaps != null) {
                    DrawDepthMaps();
                }
                
                return;
            }
            case DrawMode.WaterOnly: {
                _waterCamera.Render();
                return;
            }
            case DrawMode.DepthOnly: {
                if (DrawDepthMaps != null) {
                    DrawDepthMaps();
                }
                return;
            }
        }
        
        switch (_currentStep) {
            case Steps.Water: {
                _waterCamera.Render(); 
                break;
            }
            case Steps.Shadow: {
                if (DrawDepthMaps != null) {
                    DrawDepthMaps();
                }
                break;
            }
        }

        // Wraps at Count, so Default mode goes Water, Shadow, Water, Shadow.
        _currentStep++;
        if (_currentStep >= Steps.Count) {
            _currentStep = Steps.Water;
        }
    }

}
