/*
 * Holds a map layout: a level number, lists of spire and quarry positions, and two capitol
 * positions. A public parameterless constructor and get/set properties give the shape that
 * XmlSerializer, imported here, works with.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Four_Corners
{
    public class CustomMap
    {
        private int level;
        private List<Vector2> spires = new List<Vector2>();
        private List<Vector2> quarries = new List<Vector2>();

        /// <summary>
        /// Both capitols are Vector2.Zero until they are assigned.
        /// </summary>
        private Vector2 capitol1 = Vector2.Zero;
        private Vector2 capitol2 = Vector2.Zero;

        public CustomMap()
        {
        }

        /// <summary>
        /// Returns the live list, so callers that add to or clear it change the map itself.
        /// Quarries works the same way.
        /// </summary>
        public List<Vector2> Spires
        {
            get { return spires; }
        }

        public List<Vector2> Quarries
        {
            get { return quarries; }
        }

        public Vector2 CapitolOne
        {
            get { return capitol1; }
            set { capitol1 = value; }
        }

        public Vector2 CapitolTwo
        {
            get { return capitol2; }
            set { capitol2 = value; }
        }


        /// <summary>
        /// Appends the position with no duplicate check, so the same position can appear twice.
        /// </summary>
        public void AddQuarry(Vector2 loc)
        {
            quarries.Add(loc);
        }

        public void AddSpire(Vector2 loc)
        {
            spires.Add(loc);
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

    }
}
