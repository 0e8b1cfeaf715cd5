CREATE TABLE cliente (
    id INT AUTO_INCREMENT PRIMARY KEY,
    nome VARCHAR(100) NOT NULL,
    email VARCHAR(100) NOT NULL,
    cpf VARCHAR(14) NOT NULL,
    data_de_criacao DATETIME NOT NULL,
    data_ultima_alteracao DATETIME NOT NULL,
    usuario_ultima_alteracao VARCHAR(100) NOT NULL
);

CREATE TABLE pedido (
    id INT AUTO_INCREMENT PRIMARY KEY,
    cliente_id INT NOT NULL,
    descricao VARCHAR(100) NOT NULL,
    FOREIGN KEY (cliente_id) REFERENCES cliente (id)
);

CREATE TABLE referencia (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ano INT NOT NULL,
    status VARCHAR(10) NOT NULL
);

INSERT INTO referencia (ano, status) VALUES (2024, 'ACTIVE'), (2026, 'ACTIVE'), (2025, 'ACTIVE'), (2023, 'INACTIVE');

-- The SQL Server dialect reads each new id with "select SCOPE_IDENTITY()".
CREATE FUNCTION SCOPE_IDENTITY() RETURNS BIGINT RETURN LAST_INSERT_ID();
