namespace Game.UI
{
    /// <summary>
    /// Open prepares the view for showing, so it is expected before Show; silent defaults to false
    /// in both Show and Hide.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Вызывается для загрузки вьюхи.
        /// </summary>
        void Load(params object[] options);

        /// <summary>
        /// Вызывается для подготовка вьюхи к показу.
        /// </summary>
        void Open(params object[] options);

        /// <summary>
        /// Вызывается для показа вьюхи.
        /// </summary>
        void Show(bool silent = false);

        /// <summary>
        /// Вызывается для сокрытия вьюхи.
        /// </summary>
        void Hide(bool silent = false);

        /// <summary>
        /// Вызывается для закрытия вьюхи. Должен закрыть и имбеды.
        /// </summary>
        void Close();
    }
}
