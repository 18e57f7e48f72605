/*
 * Hands the scene's saving icon to UserSaving in Awake and drives UserSaving.Update every frame.
 */
using UnityEngine;

public class UserSavingInitializer : MonoBehaviour
{
    [SerializeField]
    private GameObject savingIcon = null;

    void Awake()
    {
        UserSaving.SavingIcon = savingIcon;
    }
    void Start()
    {
    }
	
    void Update()
    {
        UserSaving.Update();
    }
}
