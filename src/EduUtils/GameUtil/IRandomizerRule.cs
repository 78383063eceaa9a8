namespace EduUtils.GameUtil
{
    /// <summary>
    /// Decides which values a Randomizer may draw; the Randomizer blocks each value it draws.
    /// </summary>
    public interface IRandomizerRule<T>
    {
        void addBlock(T value);

        /// <summary>
        /// The value blocked last.
        /// </summary>
        T getLastBlock();

        /// <summary>
        /// False once the pool is used up and needs a Reset.
        /// </summary>
        bool hasNumbersLeft();

        bool IsBlocked(T value);

        /// <summary>
        /// Lifts every block: the pool is full again.
        /// </summary>
        void Reset();
    }
}
