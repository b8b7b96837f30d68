// Stand-in for the hoMove path-movement plug-in: moves its object along a path of waypoint
// transforms and sends each waypoint's messages to its own object on arrival.
using System.Collections.Generic;
using UnityEngine;

public class hoMove : MonoBehaviour
{
    [System.Serializable]
    public class Tween
    {
        public float timeScale = 1f;
    }

    [System.Serializable]
    public class Message
    {
        public int waypoint;
        public string method;
        public int? value;
    }

    public List<Transform> waypoints = new List<Transform>();
    public List<Message> messages = new List<Message>();
    public float speed;
    public Tween tween = new Tween();
    bool moving;
    int next;

    public void StartMove()
    {
        transform.position = waypoints[0].position;
        moving = true;
        Arrive(0);
    }

    public void Reset()
    {
        moving = false;
        transform.position = waypoints[0].position;
    }

    void Arrive(int waypoint)
    {
        next = waypoint + 1;
        moving = next < waypoints.Count;
        foreach (Message m in messages)
            if (m.waypoint == waypoint)
            {
                if (m.value.HasValue) SendMessage(m.method, m.value.Value);
                else SendMessage(m.method);
            }
    }

    void Update()
    {
        if (!moving) return;
        float step = speed * tween.timeScale * Time.deltaTime;
        Vector3 to = waypoints[next].position;
        if (Vector3.Distance(transform.position, to) <= step)
        {
            transform.position = to;
            Arrive(next);
        }
        else
        {
            transform.position += (to - transform.position).normalized * step;
        }
    }
}
