/*
 * Activates the pet object whose index matches the used pet's id.
 */
using UnityEngine;

public class PetIngameManager : MonoBehaviour {

    public GameObject[] petObjs;

    void Start()
    {
        if(Pet.UsedPet() != null)
        {
            petObjs[Pet.UsedPet().PetId].SetActive(true);

        }
    }
}
