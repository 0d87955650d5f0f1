using System;

namespace CompleteCSharpSample
{
    /// <summary>
    /// A grid of cameos (sinks for video streams) with a salvo that connects random sources to
    /// them.
    /// </summary>
    public class VsdkMonitorWall
    {
        private string m_name = "";
        private int m_numRows;
        private int m_numColumns;
        private EndNodeManager m_endNodeManager;
        private VsdkPlaybackController m_vsdkPlaybackController;
        private object m_parent;
        private VsdkCameo[,] m_cameos = new VsdkCameo[0, 0];
        private VsdkSalvo m_salvo;

        public VsdkMonitorWall(string name, int numRows, int numColumns, EndNodeManager endNodeManager, VsdkPlaybackController vsdkPlaybackController, object parent)
        {
            m_name = name;
            m_numRows = numRows;
            m_numColumns = numColumns;
            m_endNodeManager = endNodeManager;
            m_vsdkPlaybackController = vsdkPlaybackController;
            m_parent = parent;
        }

        public string Name
        {
            get { return m_name; }
        }

        public int NumRows
        {
            get { return m_numRows; }
        }

        public int NumColumns
        {
            get { return m_numColumns; }
        }

        public VsdkSalvo Salvo
        {
            get { return m_salvo; }
        }

        /// <summary>
        /// Row and column count from 0.
        /// </summary>
        public IVsdkCameo GetCameo(int row, int column)
        {
            return m_cameos[row, column];
        }

        /// <summary>
        /// Creates the cameos, each with a fresh state (and so a new SinkGuid) until SetState
        /// brings saved ones, and the salvo.
        /// </summary>
        public void Init()
        {
            m_cameos = new VsdkCameo[m_numRows, m_numColumns];
            for (int row = 0; row < m_numRows; row++)
            {
                for (int column = 0; column < m_numColumns; column++)
                {
                    VsdkCameo cameo = new VsdkCameo(m_name, row, column, m_vsdkPlaybackController);
                    cameo.Init();
                    cameo.SetState(new StateCameo());
                    m_cameos[row, column] = cameo;
                }
            }

            m_salvo = new VsdkSalvo(this, m_endNodeManager, m_parent);
        }

        public void Cleanup()
        {
            if (m_salvo != null && m_salvo.IsRunning)
            {
                m_salvo.Stop();
            }

            foreach (VsdkCameo cameo in m_cameos)
            {
                cameo.Cleanup();
            }
        }

        /// <summary>
        /// Cameo states are applied row by row by position; states beyond the grid are ignored.
        /// </summary>
        public void SetState(StateMonitorWall state)
        {
            StateCameo[] cameoStates = state.CameoStates;
            for (int row = 0; row < m_numRows; row++)
            {
                for (int column = 0; column < m_numColumns; column++)
                {
                    int i = row * m_numColumns + column;
                    if (i < cameoStates.Length)
                    {
                        m_cameos[row, column].SetState(cameoStates[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Fills one cameo state per cameo, row by row, adding states that are missing.
        /// </summary>
        public void GetProperties(StateMonitorWall state)
        {
            state.Name = m_name;
            state.NumRows = m_numRows;
            state.NumColumns = m_numColumns;

            for (int row = 0; row < m_numRows; row++)
            {
                for (int column = 0; column < m_numColumns; column++)
                {
                    int i = row * m_numColumns + column;
                    if (i == state.CameoStates.Length)
                    {
                        state.Add(new StateCameo());
                    }
                    m_cameos[row, column].GetProperties(state.CameoStates[i]);
                }
            }
        }
    }
}
