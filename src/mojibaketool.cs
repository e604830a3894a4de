/*
 * Rewrites the first field's text by XOR-ing each character code with one fixed value; running the
 * output through again restores the input.
 */
using UnityEngine;
using UnityEngine.UI;

public class mojibaketool : MonoBehaviour
{
    public InputField inputText1;
    public InputField inputText2;
    public Button button1;

    public void ChangeMojibake()
    {
        string source = inputText1.text;

        string str = "";
        foreach (char c in source)
        {
            char c2 = (char)((short)c ^ 420);
            str += c2.ToString();
        }
        inputText2.text = str;
    }
}
