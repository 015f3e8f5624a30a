// Stand-in for the LWF animation player: loading and playing a movie are logged; nothing is shown.
using UnityEngine;

namespace LWF
{
    public class Movie
    {
        private string path;

        internal Movie(string path)
        {
            this.path = path;
        }

        public void Play()
        {
            Debug.Log("LWF play " + path);
        }
    }

    public class LWF
    {
        public Movie rootMovie;
    }
}

public class LWFSampleObject : MonoBehaviour
{
    public LWF.LWF lwf;

    public void LoadLWF(string path)
    {
        lwf = new LWF.LWF { rootMovie = new LWF.Movie(path) };
        Debug.Log("LWF load " + path);
    }
}
