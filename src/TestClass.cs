/*
 * TestClass holds a text string and a ScoreBoardScript reference, and Tester2Script inherits both
 * without adding anything.
 */
using UnityEngine;

public class TestClass : MonoBehaviour
{
public string TextString="hello, world";
public ScoreBoardScript ScoreBoardScript;
}
public class Tester2Script:TestClass
{
		
}
