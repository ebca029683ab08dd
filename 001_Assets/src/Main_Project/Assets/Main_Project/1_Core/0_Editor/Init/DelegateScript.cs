/*
 * Shows one delegate field being rebound. Start logs "Print Num: 200" through PrintNum, then
 * points the same field at DoubleNum and logs "Double Num: 100".
 */
using UnityEngine;

public class DelegateScript : MonoBehaviour
{
    // Define a delegate
    delegate void MyDelegate(int num);

    MyDelegate myDelegate;

	void Start ()
    {
        myDelegate = new MyDelegate(PrintNum);
        myDelegate(200);

        myDelegate = new MyDelegate(DoubleNum);
        myDelegate(50);
    }

    void PrintNum(int num)
    {
        Debug.Log("Print Num: " + num);
    }

    void DoubleNum(int num)
    {
        Debug.Log("Double Num: " + (num*2));
    }
}
