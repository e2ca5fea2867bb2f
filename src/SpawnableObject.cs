/*
 * Holds cached component references and the original transform values and colour of a spawnable
 * object, fills them in SetReferences and exposes them as properties. Which renderers it collects
 * depends on the object's layer. SetColor tints every material on those renderers, and ResetObject
 * puts the rigidbody to sleep. spawnWeight is the relative chance that SpawnPowerups uses when it
 * picks which powerup to spawn.
 */
using UnityEngine;

//holder of objects that can be spawned, could be an enemy or an obstacle
public class SpawnableObject : MonoBehaviour 
{
    //references
    private Transform myTransform;
    private Animation myAnimation;
    private Collider myCollider;
    private Rigidbody myRigidbody;
    private AudioSource myAudio;
    private Renderer myRenderer;
    private Renderer[] myChildRenderers;
    /// <summary>
    /// Stays white unless SetReferences finds a colour to read.
    /// </summary>
    private Color myOriginalColor = Color.white;
    
    private Vector3 myOriginalScale;
    private Quaternion myOriginalRotation;
    private Vector3 myOriginalPosition;
    private ParticleSystem myParticleSystem;
    
    public string CharacterName;
    public float AquariumScaleFactor;//size on subselection
    
    public float spawnWeight;//chance of spawning
    
    public int CharacterNumber;
    
    public Transform MyTransform
    {
        get
        {
            return myTransform;
        }
        set
        {
            myTransform = value;
        }
    }
    
    public Animation MyAnimation
    {
        get
        {
            return myAnimation;
        }
        set
        {
            myAnimation = value;
        }
    }
    
    public Collider MyCollider
    {
        get
        {
            return myCollider;
        }
        set
        {
            myCollider = value;
        }
    }
    
    public Rigidbody MyRigidbody
    {
        get
        {
            return myRigidbody;
        }
        set
        {
            myRigidbody = value;
        }
    }
    
    public AudioSource MyAudio
    {
        get
        {
            return myAudio;
        }
        set
        {
            myAudio = value;
        }
    }
    
    public Renderer MyRenderer
    {
        get
        {
            return myRenderer;
        }
        set
        {
            myRenderer = value;
        }
    }
    
    public Renderer[] MyChildRenderers
    {
        get
        {
            return myChildRenderers;
        }
        set
        {
            myChildRenderers = value;
        }
    }
    
    public Color MyOriginalColor
    {
        get
        {
            return myOriginalColor;
        }
        set
        {
            myOriginalColor = value;
        }
    }
    
    public Vector3 MyOriginalScale
    {
        get
        {
            return myOriginalScale;
        }
        set
        {
            myOriginalScale = value;
        }
    }
    
    public Quaternion MyOriginalRotation
    {
        get
        {
            return myOriginalRotation;
        }
        set
        {
            myOriginalRotation = value;
        }
    }
    
    public Vector3 MyOriginalPosition
    {
        get
        {
            return myOriginalPosition;
        }
        set
        {
            myOriginalPosition = value;
        }
    }
    
    public ParticleSystem MyParticleSystem
    {
        get
        {
            return myParticleSystem;
        }
        set
        {
            myParticleSystem = value;
        }
    }
    
    /// <summary>
    /// Must run before the cached properties are read; until then they hold null or default values.
    /// The original transform values are a snapshot taken when this runs: local scale, world
    /// rotation, world position.
    /// </summary>
    public void SetReferences()
    {
        myTransform = transform;
        
        myAnimation = animation;
        myCollider = collider;
        myRigidbody = rigidbody;
        myAudio = audio;
 
        // Layers 8 and 9 collect skinned mesh renderers, layers 24 and 0 any renderer, and on any
        // other layer both renderer fields stay null.
        if (gameObject.layer == 8 || gameObject.layer == 9)
        {
            myRenderer = GetComponent<SkinnedMeshRenderer>();
            myChildRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(); 
        }
        else if (gameObject.layer == 24 || gameObject.layer == 0)
        {
            // GetComponentsInChildren includes this object's own components, so the child array
            // can also hold myRenderer.
            myRenderer = GetComponent<Renderer>();       
            myChildRenderers = GetComponentsInChildren<Renderer>(); 
        }
        
        // Only layers 9 and 24 read an original colour.
        if(gameObject.layer == 9 || gameObject.layer == 24)
        {
            if(myRenderer != null)
            {
                // Reading material gives this renderer its own material instance, so the colour
                // comes from that copy.
                myOriginalColor = myRenderer.material.color;
            }
            else
            {
                foreach (Renderer renderer in myChildRenderers)
                {
                    if(renderer.material.HasProperty("_Color"))
                    {
                        //while there may be a renderer thats not colorable, we find the first one thats not
                        myOriginalColor = renderer.material.color;
                        break;
                    }
                }
            }
        }
        
        // These values come from myTransform, so it must be set first, as above.
        myOriginalScale = myTransform.localScale;
        myOriginalRotation = myTransform.rotation;
        myOriginalPosition = myTransform.position;
        
        // Takes the first particle system found on this object or its children, or null if there
        // is none.
        myParticleSystem = GetComponentInChildren<ParticleSystem>();
    }
    
    /// <summary>
    /// Sets the colour on every material of the own renderer and of every child renderer; a null
    /// renderer field is skipped.
    /// </summary>
    public void SetColor(Color newColor)
    {
        if (MyRenderer != null)
        {
            // materials returns this renderer's own material copies, so the tint does not reach
            // other objects that share the material.
            foreach (Material m in MyRenderer.materials)
            {
                m.color = newColor;
            }
        }
        
        // The child array is null on layers that SetReferences does not handle.
        if (myChildRenderers != null)
        {
            foreach (Renderer renderer in MyChildRenderers)
            {
                foreach (Material m in renderer.materials)
                {
                    m.color = newColor;
                }
            }
        }
        
    }
    
    /// <summary>
    /// Puts the rigidbody to sleep if the object has one; without SetReferences myRigidbody is null
    /// and nothing happens.
    /// </summary>
    public void ResetObject()
    {
        if (myRigidbody != null)
        {
            // Sleep sets the rigidbody to rest until physics wakes it again.
            myRigidbody.Sleep();
        }
    }
}
