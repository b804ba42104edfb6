/*
 * Scene as read from the cloud; the tests leave either property null.
 */
namespace LevitonDecoraDriver.Models
{
    public class LevitonScene
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
