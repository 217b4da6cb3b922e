namespace HitMasters3D.Repository
{
    /// <summary>
    /// A config's asset guid; T is the config it names, so GetData knows what it returns.
    /// </summary>
    public readonly struct AssetGuid<T>
    {
        public AssetGuid(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
