# Stand-in for the network settings of a phone that reaches the Syrovia servers and the easywaysms SMS gateway:
# points the app's process (and the tests) at the backend replacement in stubs/Backend through the proxy settings,
# and makes, once, the local CA and the certificate for login.easywaysms.com that the replacement serves.
# Use (bash, from anywhere):  . stubs/env.sh
# Meant for running the app and the tests, not for dotnet build/restore: NuGet would go through the proxy too.
# Exports: SYROVIA_BACKEND_PORT (default 42143), SYROVIA_CA_DIR, http_proxy, https_proxy, SSL_CERT_FILE.

SYROVIA_CA_DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/Backend/ca"
export SYROVIA_CA_DIR
export SYROVIA_BACKEND_PORT="${SYROVIA_BACKEND_PORT:-42143}"

if [ ! -f "$SYROVIA_CA_DIR/server.pem" ] || [ ! -f "$SYROVIA_CA_DIR/server.key" ] || [ ! -f "$SYROVIA_CA_DIR/ca.pem" ]; then
    (
        set -e
        mkdir -p "$SYROVIA_CA_DIR"
        cd "$SYROVIA_CA_DIR"
        openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -keyout ca.key -out ca.pem \
            -subj "/CN=Syrovia Local Test CA" \
            -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
        openssl req -newkey rsa:2048 -nodes -keyout server.key -out server.csr -subj "/CN=login.easywaysms.com" 2>/dev/null
        printf 'subjectAltName=DNS:login.easywaysms.com\nbasicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n' > server.ext
        openssl x509 -req -in server.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 825 -extfile server.ext -out server.pem 2>/dev/null
        rm -f server.csr server.ext ca.srl
    ) || echo "stubs/env.sh: could not make the certificates in $SYROVIA_CA_DIR" >&2
fi

export http_proxy="http://127.0.0.1:$SYROVIA_BACKEND_PORT"
export https_proxy="http://127.0.0.1:$SYROVIA_BACKEND_PORT"
export SSL_CERT_FILE="$SYROVIA_CA_DIR/ca.pem"
