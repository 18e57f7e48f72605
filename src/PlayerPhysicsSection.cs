using UnityEngine;

/// <summary>
/// One limb's trigger volume. It reports entering and leaving DampingAreas to the
/// PlayerPhysicsController found on this object or above it.
/// </summary>
public class PlayerPhysicsSection : MonoBehaviour
{
    private PlayerPhysicsController _PhysicsController;

    private int _DampingAreaCount;

    /// <summary>
    /// Indicates if this physics section is inside of a damping area.
    /// </summary>
    public bool IsInDampingArea
    {
        get { return _DampingAreaCount > 0; }
    }

    void Awake()
    {
        // The trigger handlers use this without a null check, so a controller must exist on this
        // object or an ancestor.
        _PhysicsController = NGUITools.FindInParents<PlayerPhysicsController>( gameObject );
    }

    /// <summary>
    /// Checks to see what type of dampeing area the physics section enters in. Depending on that 
    /// area, the Physics Controller sets the appropriate values.
    /// </summary>
    public void OnTriggerEnter( Collider collider )
    {
        DampingArea dampArea;

        if( TryGetDampingArea( collider, out dampArea ) )
        {
            // The count is raised before notifying the controller so that its count of sections in a
            // damping area includes this one; overlapping areas each count.
            _DampingAreaCount++;
            _PhysicsController.PhysicsSectionEnter( dampArea );
        }
    }

    /// <summary>
    /// Checks to see what type of dampeing area the physics section exits in. Depending on that 
    /// area, the Physics Controller sets the appropriate values.
    /// </summary>
    public void OnTriggerExit( Collider collider )
    {
        DampingArea dampArea;

        if( TryGetDampingArea( collider, out dampArea ) )
        {
            // The count is lowered before notifying so that, out of its last area, the recount no
            // longer includes this section.
            _DampingAreaCount--;
            _PhysicsController.PhysicsSectionExit( dampArea );
        }
    }

    /// <summary>
    /// Wraps the get component method in a boolean test to keep cleaner code.
    /// </summary>
    private bool TryGetDampingArea( Collider collider, out DampingArea dampingArea )
    {
        dampingArea = collider.gameObject.GetComponent<DampingArea>();
        return dampingArea != null;
    }
}
