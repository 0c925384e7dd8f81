/*
 * One cell of the altar's blessing menu, holding the blessing it shows. A click passes the blessing
 * and the cell's place in its grid to the BlessingsMenu above it (the place is the slot in the slot
 * grid); pointing at a cell that holds a blessing shows its stats, and leaving hides them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlessingButton : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    public Curse myBlessing;

    private BlessingsMenu m_Menu;

    private void Start()
    {
        m_Menu = GetComponentInParent<BlessingsMenu>();
        GetComponent<Button>().onClick.AddListener(Click);
    }

    private void Click()
    {
        m_Menu.ClickBlessing(myBlessing, transform.GetSiblingIndex());
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (myBlessing)
        {
            m_Menu.StartHover(myBlessing, gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_Menu.EndHover();
    }
}
