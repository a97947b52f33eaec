using UnityEngine;

public class Deselect : MonoBehaviour
{
    private Ray ray;
    private RaycastHit hit;

    // Update is called once per frame
    void Update ()
    {
        // Keeps this collider 800 units in front of the camera along z so it catches clicks on
        // empty space.
        transform.localPosition = Camera.main.transform.localPosition + new Vector3(0, 0, 800);

    }

    void OnMouseDown()
    {
        //if pointer is over a possible raycast canvas button then it will not deselect when interacting with a canvas panel
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Clicks that hit any collider are ignored; only clicks on empty space clear the
            // selection.
            if (Physics.Raycast(ray, out hit))
            {
            }
            else
            {
                PlanetScript[] planet = (PlanetScript[])FindObjectsOfType(typeof(PlanetScript));
                foreach (PlanetScript move in planet)
                {
                    if (move.selected == true)
                    {
                        move.selected = false;
                    }

                }

                // 0 is used here as "no planet selected".
                GlobalVar.selectedPlanet = 0;
                GlobalVar.selectedPlanet2 = 0;
            }
        }
    }

}
