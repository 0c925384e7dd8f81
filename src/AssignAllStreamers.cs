/*
 * Keeps a static instance that hands a player transform to every configured Streamer, then
 * releases that player's physics once loading is done. SetStreamerTransform and AssignToStreamer
 * behave the same: each writes the transform into every non-null Streamer and stores it.
 * DoneLoading needs one of them to have run first, because it reads the stored transform's root.
 */
using System.Collections.Generic;
using UnityEngine;


    public class AssignAllStreamers : MonoBehaviour
    {
        public List<Streamer> m_streamers = new List<Streamer>();

        private static AssignAllStreamers m_instance;
        public static AssignAllStreamers Instance { get { return m_instance; } }

        private Transform m_player;

        void Awake()
        {
            // Only the first instance to wake is stored, while OnDestroy clears the reference
            // whichever instance is destroyed.
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        void OnDestroy()
        {
            m_instance = null;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetStreamerTransform(Transform t)
        {
            foreach (Streamer st in m_streamers)
            {
                if (st == null)
                {
                    Debug.LogError("Cannot set player hip to streamer");
                    continue;
                }
                st.player = t;
            }

            m_player = t;
        }

        public void AssignToStreamer(Transform t)
        {
            foreach (Streamer st in m_streamers)
            {
                if(st == null)
                {
                    Debug.LogError("Cannot assign player hip to streamer");
                    continue;
                }

                st.player = t;
            }

            m_player = t;


        }

        public void DoneLoading()
        {
            // Makes the torso Rigidbody dynamic and enables the root's Gravity; the search
            // includes inactive children, so a hidden torso is still found.
            Torso torso = m_player.root.GetComponentInChildren<Torso>(true);
            Rigidbody rb = torso.GetComponent<Rigidbody>();
            Gravity grav = m_player.root.GetComponent<Gravity>();

            rb.isKinematic = false;
            grav.enabled = true;

        }

    }
