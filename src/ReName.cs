/*
 * Editor context-menu tool that renames each child to Name plus a two-digit index, "Child 01" when
 * Name is empty. From the tenth child on, the index is unpadded.
 */
using UnityEngine;


public class ReName : MonoBehaviour {

    public string Name;

    [ContextMenu("重命名子物体")]
    private void Editor_RenameChild() {
        for(int i = 0; i < transform.childCount; i++) {
            Name = string.Empty == Name ? "Child" : Name;
            int index = i + 1;
            string indexNum = index.ToString();

            indexNum = index < 10 ? "0" + indexNum : indexNum;
            transform.GetChild(i).name = Name + " " + indexNum;
        }
    }
}
