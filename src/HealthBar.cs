/*
 * Draws the small health bar over a unit: a bubble tinted by the unit's stance, a fixed frame, and
 * up to 25 one-pixel fill columns coloured by how much health is left. The constructor loads the
 * three textures, so Draw can be called straight after construction. Draw keeps no state between
 * calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Four_Corners
{
    public class HealthBar
    {
        Texture2D hpBar;
        Texture2D hpPixel;
        Texture2D statusBubble;

        Color full = new Color(new Vector3(0, 255, 0));
        Color lessThanFull = new Color(new Vector3(100, 255, 0));
        Color halfFull = new Color(new Vector3(255, 255, 0));
        Color lessThanHalfFull = new Color(new Vector3(255, 100, 0));
        Color empty = new Color(new Vector3(255, 0, 0));

        Game game;

        public HealthBar(Game g)
        {
            game = g;
            LoadContent();
        }

        public void LoadContent()
        {
            statusBubble = game.Content.Load<Texture2D>("Interface/HealthBar/HealthBubble");
            hpBar = game.Content.Load<Texture2D>("Interface/HealthBar/HealthBar");
            hpPixel = game.Content.Load<Texture2D>("Interface/HealthBar/HealthPixel");
        }

        public void Draw(SpriteBatch sp, int hp, int maxHp, Unit.Stance stance, Rectangle rect)
        {
            Color curColor;
            // Percent health picks the fill colour: 33 or less is red, 66 or less is yellow, and
            // above that green. For 50 of 95 hp the percent is 52.6, which gives yellow.
            if (((float)hp / (float)maxHp) * 100 <= 33)
                curColor = this.empty;
            else if (((float)hp / (float)maxHp) * 100 <= 66)
                curColor = this.halfFull;
            else
                curColor = this.full;

            Color statusColor;
            if (stance == Unit.Stance.Assault)
                statusColor = new Color(new Vector3(255, 0, 0));
            else if (stance == Unit.Stance.Guard)
                statusColor = new Color(new Vector3(0, 0, 255));
            else if (stance == Unit.Stance.Move)
                statusColor = new Color(new Vector3(255, 255, 0));
            else if (stance == Unit.Stance.Suicide)
                statusColor = new Color(new Vector3(0, 255, 0));
            else
                statusColor = Color.White;

            // The frame is centred over rect and sits 15 pixels above its top edge. The stance
            // bubble is drawn 3 pixels in from the frame's corner, before the frame.
            Vector2 hpBarPos = new Vector2(rect.X + rect.Width / 2 - hpBar.Width / 2, rect.Y - 15);
            sp.Draw(statusBubble, new Vector2(hpBarPos.X + 3, hpBarPos.Y + 3), statusColor);
            sp.Draw(hpBar, hpBarPos, Color.White);
            // The fill is 25 pixels wide at full health and truncates. For 50 of 95 hp, 13.16
            // becomes 13 columns, starting 9 pixels into the frame and 5 pixels down.
            float fraction = ((float)hp / (float)maxHp) * 25;
            int actual = (int)fraction;
            for (int i = 0; i < actual; i++)
            {
                sp.Draw(hpPixel, new Vector2(hpBarPos.X + 9 + i, hpBarPos.Y + 5), curColor);
            }
        }
    }
}
