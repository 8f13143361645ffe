/*
 * Holds one level's progress: availability, completion and star count behind read-only properties,
 * plus a public visited flag and a transitions list. The constructor sets all four values through
 * the widest Update. The narrower overloads overwrite only their leading parameters and keep the
 * rest, so Update(true) unlocks a level without touching its stars or completion.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level
{
    public List<int> transitions;

    bool _available;
    public bool available
    {
        get
        {
            return _available;
        }
    }
    bool _completed;
    public bool completed
    {
        get
        {
            return _completed;
        }
    }
    int _stars;
    public int stars
    {
        get
        {
            return _stars;
        }
    }
    public bool visited;

    public Level(bool available, bool completed, int stars, bool visited)
    {
        Update(available, completed, stars, visited);
    }

    public void Update(bool available, bool completed, int stars, bool visited)
    {
        _available = available;
        _completed = completed;
        _stars = stars;
        this.visited = visited;
    }
    public void Update(bool available, bool completed, int stars)
    {
        _available = available;
        _completed = completed;
        _stars = stars;
    }
    public void Update(bool available, bool completed)
    {
        _available = available;
        _completed = completed;
    }
    public void Update(bool available)
    {
        _available = available;
    }
}
