// Stand-in for the plug-in demo's ExamplesController: the list of named examples that GetName reads.
using UnityEngine;

public class ExamplesController : MonoBehaviour
{
    public class Example
    {
        public string Name;
    }

    public Example[] m_Examples = new Example[0];
}
